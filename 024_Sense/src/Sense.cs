/*
 * Provides Android widgets with desktop-style members, each positioned by a Bounds rectangle
 * through AbsoluteLayout parameters. MyGrid is the main part: a column header strip and a ListView
 * whose MyListAdapter draws every row from the grid's shared Rows and Columns lists on demand.
 * Callers fill Rows and Columns, set Bounds, colours and fonts, then call Refresh, which resizes
 * the header and list, works out Fill column widths and tells the adapter to redraw. Taps, long
 * presses and D-pad keys move ActiveRowIndex, which the adapter reads to highlight the current
 * row. MyPanel and MyProgressBar repeat the same Bounds and Visible handling for a plain container
 * and a bar whose width follows Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Util;
using AlertDialog = Android.App.AlertDialog;
using Android.Database;
using Java.Lang;
using Environment = Android.OS.Environment;
using View = Android.Views.View;
using Orientation = Android.Widget.Orientation;
using Path = System.IO.Path;
using Android.Net;
using Android.OS;
using Android.Hardware;
using Android.Provider;
using Camera = Android.Hardware.Camera;
using Size = Android.Util.Size;
using Debug = System.Diagnostics.Debug;

namespace Sense
{
    public class MyGrid : LinearLayout
    {
        #region classes
        /// <summary>
        /// Holds no row data of its own: Count, GetItem and GetView all read the owning grid's Rows
        /// and Columns live, so any change to those lists only shows after NotifyDataSetChanged,
        /// which Refresh calls.
        /// </summary>
        public class MyListAdapter : ArrayAdapter
        {
            public static int ACTIVITY_CREATE = 10;
            private ClassAppBase mContext;
            MyGrid mylist;

            /// <summary>
            /// Passing 0 as the resource id is possible because GetView builds every row view in
            /// code instead of inflating a layout.
            /// </summary>
            public MyListAdapter(ClassAppBase c, MyGrid p) : base(c, 0)
            {
                mContext = c;
                mylist = p;
            }

            public override int Count
            {
                get
                {
                    return mylist.Rows.Count;
                }
            }
            /// <summary>
            /// Every row reports id 0, so code must identify rows by position (ActiveRowIndex,
            /// click positions), not by item id.
            /// </summary>
            public override long GetItemId(int position)
            {
                return 0;
            }
            public override Java.Lang.Object GetItem(int position)
            {
                return (Java.Lang.Object)mylist.Rows[position].StringData;
            }
            /// <summary>
            /// Builds one row as a horizontal outer layout holding a vertical layout l, which holds
            /// an optional top grid line and the cell strip l2 of text views. A recycled
            /// convertView is emptied and refilled, so no child view survives from the row it last
            /// showed.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View v = null;

                if (convertView == null)
                {
                    v = new LinearLayout(mContext);
                    ((LinearLayout)v).Orientation = Orientation.Horizontal;
                }
                else
                {
                    v = convertView;
                    ((LinearLayout)v).RemoveAllViews();
                }
                // l and l2 are added to their parents before their widths are set, because adding
                // them gives them layout parameters that the horizontal branch below then changes.
                LinearLayout l = new LinearLayout(mContext);
                l.Orientation = Orientation.Vertical;
                ((LinearLayout)v).AddView(l);

                LinearLayout l2 = new LinearLayout(mContext);
                l2.SetGravity(GravityFlags.Fill);
                l.AddView(l2);

                // In horizontal mode w is the sum of the widths of all non-Fill columns, e.g.
                // columns of 100 and 150 plus a Fill column give 250. The row is fixed to that
                // width inside the horizontal scroll view; in the other mode w stays 0.
                int w = 0;
                if (mylist.horizontal)
                {
                    for (int i = 0; i < mylist.Columns.Count; i++)
                    {
                        if (mylist.Columns[i].AutoSizeColumnMode != AutoSizeColumnMode.Fill)
                        {
                            w = w + mylist.Columns[i].Width;
                        }
                    }
                    l.LayoutParameters.Width = w;
                    l2.LayoutParameters.Width = w;
                }
                // The horizontal line is drawn at the top of each row, as wide as w in horizontal
                // mode or as the grid's Width otherwise, and coloured with the grid's ForeColor.
                if (mylist.GridLines)
                {
                    LinearLayout l3 = new LinearLayout(mContext);
                    if (mylist.horizontal)
                    {
                        l3.LayoutParameters = new ViewGroup.LayoutParams(w, 1);
                    }
                    else
                    {
                        l3.LayoutParameters = new ViewGroup.LayoutParams(mylist.Width, 1);
                    }
                    l3.SetBackgroundColor(mylist.ForeColor);
                    l.AddView(l3);
                }
                // Each row's StringData is indexed by column, so when it is not null it needs at
                // least Columns.Count entries.
                for (int i = 0; i < mylist.Columns.Count; i++)
                {
                    TextView t = new TextView(mContext);
                    t.Id = Android.Resource.Id.Text1;
                    // A column with a grid line gives up one pixel of its text width to the
                    // 1-pixel vertical line added after it, so the pair still spans Column.Width;
                    // e.g. Width 100 gives 99 pixels of text plus 1 of line.
                    int gl = 0;
                    if (mylist.Columns[i].GridLine)
                    {
                        gl = 1;
                    }
                    t.LayoutParameters = new LinearLayout.LayoutParams(mylist.Columns[i].Width-gl, mylist.RowHeight);
                    l2.AddView(t);
                    if (mylist.Columns[i].GridLine)
                    {
                        LinearLayout l3 = new LinearLayout(mContext);
                        l3.LayoutParameters = new ViewGroup.LayoutParams(1, mylist.RowHeight);
                        l3.SetBackgroundColor(mylist.GridLineColor);
                        l2.AddView(l3);
                    }
                    t.SetPadding(5, 0, 5,0);

                    // Text is sized in raw pixels at 1.4 times Font.Size, e.g. Size 10 gives 14
                    // px; the header labels in Refresh use the same factor so both line up.
                    t.SetTextSize(ComplexUnitType.Px, mylist.Font.Size*1.4f);
                    t.SetTypeface(mylist.Font.Typeface, mylist.Font.Style);
                    // A row counts as selected when it is the active row or has Multiselect set,
                    // so several rows can show the selection colours at once.
                    if (position == mylist.ActiveRowIndex || mylist.Rows[position].Multiselect)
                    {
                        t.SetTextColor(mylist.SelectionForeColor);
                    }
                    else
                    {
                        t.SetTextColor(mylist.ForeColor);
                    }
                    // Color.Tan is the Row default and means "no per-row colour", so any other row
                    // colour replaces both the normal and the selection text colour.
                    if (mylist.Rows[position].ForeColor != Color.Tan)
                    {
                        t.SetTextColor(mylist.Rows[position].ForeColor);
                    }
                    if (mylist.Columns[i].Alignment == Alignment.MiddleLeft)
                    {
                        t.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    }
                    else if (mylist.Columns[i].Alignment == Alignment.MiddleRight)
                    {
                        t.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    }
                    else
                    {
                        t.Gravity = GravityFlags.Center;
                    }
                    // Text containing a newline is drawn at the plain Font.Size (10 px for Size 10
                    // instead of 14) and may wrap over several lines; other text is kept to a
                    // single line.
                    if (mylist.Rows[position].StringData!= null && mylist.Rows[position].StringData[i] != null)
                    {
                        if (mylist.Rows[position].StringData[i].Contains("\n"))
                        {
                            t.SetTextSize(ComplexUnitType.Px, mylist.Font.Size);
                        }
                        else
                        {
                            t.SetSingleLine();
                        }
                    }
                    if (mylist.Rows[position].StringData != null)
                    {
                        t.SetText(mylist.Rows[position].StringData[i], TextView.BufferType.Normal);
                    }
                }
                // The background goes on l2, the cell strip, so the top grid line keeps its own
                // colour; the same Color.Tan rule lets a row colour override the selection
                // background.
                if (position == mylist.ActiveRowIndex || mylist.Rows[position].Multiselect)
                {
                    l2.SetBackgroundColor(mylist.SelectionBackColor);
                }
                else
                {
                    l2.SetBackgroundColor(mylist.BackColor);
                }
                if (mylist.Rows[position].BackColor != Color.Tan)
                {
                    l2.SetBackgroundColor(mylist.Rows[position].BackColor);
                }
                return v;
            }
        }
        /// <summary>
        /// Groups a font, colours and text alignment; MyGrid uses one instance as HeaderStyle when
        /// it builds the column labels in Refresh.
        /// </summary>
        public class style
        {
            Font font;
            public Font Font { get { return font; } set { font = value; } }
            Color forecolor;
            public Color ForeColor { get { return forecolor; } set { forecolor = value; } }
            Color backcolor;
            public Color BackColor { get { return backcolor; } set { backcolor = value; } }
            /// <summary>
            /// Alignment defaults to MiddleCenter, which Refresh maps to centred gravity.
            /// </summary>
            private Alignment textalignment = Alignment.MiddleCenter;
            public Alignment TextAlignment
            {
                get { return textalignment; }
                set { textalignment = value; }
            }
        }
        /// <summary>
        /// Points at one grid position by row and column index; reading Data returns only what was
        /// last set through this Cell, not the current text in the row.
        /// </summary>
        public class Cell
        {
            MyGrid grid;
            int row;
            int col;

            public Cell(MyGrid g, int r, int c)
            {
                grid = g;
                row = r;
                col = c;
            }
            string data;
            public string Data
            {
                get
                {
                    return data;
                }
                // Writes the value into the row's StringData and then calls Refresh, which
                // rebuilds the whole Cells array and redraws all rows, so setting many cells one
                // by one repeats that work each time.
                set
                {
                    data = value;
                    grid.Rows[row].StringData[col] = data;
                    grid.Refresh();
                }
            }
        }
        /// <summary>
        /// One grid line of text, one string per column, with optional per-row colours and a
        /// Multiselect flag that the adapter draws as selected.
        /// </summary>
        public class Row
        {

            string[] stringdata;
            int height;
            bool multiselect;
            /// <summary>
            /// Color.Tan marks "not set": GetView only applies a row colour that differs from Tan,
            /// so Tan itself cannot be used as a real row colour.
            /// </summary>
            Color forecolor = Color.Tan;
            Color backcolor = Color.Tan;
            public Row()
            {
            }
            public Row(string [] str)
            {
                stringdata = str;
            }
            public string[] StringData
            {
                get
                {
                    return stringdata;
                }
                set
                {
                    stringdata = value;
                }
            }
            public int Height
            {
                get
                {
                    return height;
                }
                set
                {
                    height = value;
                }
            }
            public Color ForeColor
            {
                get
                {
                    return forecolor;
                }
                set
                {
                    forecolor = value;
                }
            }
            public Color BackColor
            {
                get
                {
                    return backcolor;
                }
                set
                {
                    backcolor = value;
                }
            }
            public bool Multiselect
            {
                get { return multiselect; }
                set { multiselect = value; }
            }
        }
        /// <summary>
        /// Describes one column; Width, Alignment, AutoSizeColumnMode, GridLine, HeaderText and
        /// HeaderBitmap are the members the grid reads when it draws headers and rows.
        /// </summary>
        public class Column
        {
            string headertext;
            string headerstyle;
            string style;
            string alternatingstyle;
            int width;
            int minimumwidth;
            Alignment alignment;
            AutoSizeColumnMode autosizecolumnmode;
            bool gridline;
            Bitmap headerbitmap;

            public Column()
            {
            }
            public string HeaderText
            {
                get
                {
                    return headertext;
                }
                set
                {
                    headertext = value;
                }
            }
            public string HeaderStyle
            {
                get
                {
                    return headerstyle;
                }
                set
                {
                    headerstyle = value;
                }
            }
            public string Style
            {
                get
                {
                    return style;
                }
                set
                {
                    style = value;
                }
            }
            public string AlternatingStyle
            {
                get
                {
                    return alternatingstyle;
                }
                set
                {
                    alternatingstyle = value;
                }
            }
            /// <summary>
            /// For a Fill column this value is overwritten on every Refresh with the space the
            /// other columns leave free.
            /// </summary>
            public int Width
            {
                get
                {
                    return width;
                }
                set
                {
                    width = value;
                }
            }
            public int MinimumWidth
            {
                get
                {
                    return minimumwidth;
                }
                set
                {
                    minimumwidth = value;
                }
            }
            public Alignment Alignment
            {
                get
                {
                    return alignment;
                }
                set
                {
                    alignment = value;
                }
            }
            public AutoSizeColumnMode AutoSizeColumnMode
            {
                get
                {
                    return autosizecolumnmode;
                }
                set
                {
                    autosizecolumnmode = value;
                }
            }
            public bool GridLine
            {
                get
                {
                    return gridline;
                }
                set
                {
                    gridline = value;
                }
            }
            public Bitmap HeaderBitmap
            {
                get
                {
                    return headerbitmap;
                }
                set
                {
                    headerbitmap = value;
                }
            }
        }
        #endregion

        #region Events
        public delegate void ItemClick(object sender, AdapterView.ItemClickEventArgs e);
        /// <summary>
        /// Raised after a tap has made the tapped row active and the list has been told to redraw.
        /// </summary>
        public event ItemClick MyGridItemClick;
        public delegate void MySelectionChanged(object sender, EventArgs e);
        /// <summary>
        /// Raised on a tap, after MyGridItemClick, with null event arguments.
        /// </summary>
        public event MySelectionChanged SelectionChanged;
        #endregion

        /// <summary>
        /// Set once by the constructor; when true the header and list sit inside a
        /// HorizontalScrollView and rows are given an explicit pixel width.
        /// </summary>
        bool horizontal;
        public bool bDblClick = false;
        private bool visible = true;
        private bool enabled = true;
        Color selectionbackcolor;
        Color selectionforecolor;
        int columnheaderheight;
        /// <summary>
        /// Starts empty, so Refresh sizes the header and list to zero width and height until Bounds
        /// is set.
        /// </summary>
        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        int height;
        int width;
        int left;
        int top;
        int bottom;
        int right;
        public LinearLayout labelslayout;
        style headerstyle;
        bool headervistastyle;
        bool selectionvistastyle;
        bool columnheadersvisible = true;
        Font font;
        Color headergridlinecolor;
        Color gridlinecolor;
        Color forecolor;
        Color backcolor;
        Color alternatingforecolor;
        Color alternatingbackcolor;
        bool gridlines;
        int rowheight;
        /// <summary>
        /// Shared with the adapter, which reads it on every Count and GetView call; Refresh must
        /// follow any change so the ListView picks it up.
        /// </summary>
        public System.Collections.Generic.List<Row> Rows = new System.Collections.Generic.List<Row>();
        public System.Collections.Generic.List<Column> Columns = new System.Collections.Generic.List<Column>();
        /// <summary>
        /// Rebuilt by Refresh with one Cell per row and column, so references to Cells taken before
        /// a Refresh no longer match the array.
        /// </summary>
        Cell[,] cells;
        private ClassAppBase theApp;
        public ListView listview;
        public HorizontalScrollView hscrollview;
        private LinearLayout hscrolllayout;
        /// <summary>
        /// Flips on each D-pad up or down event so that only every second such event moves the
        /// selection; see listview_KeyPress.
        /// </summary>
        private bool bKeyDel= true;

        /// <summary>
        /// Index into Rows of the highlighted row; -1 means no row is active, and Refresh resets it
        /// to -1 when it is past the end of Rows.
        /// </summary>
        public int ActiveRowIndex = -1;

        /// <summary>
        /// InitializeComponent runs first because NewAdapter assigns to listview, which it creates.
        /// SetWillNotDraw(false) lets this LinearLayout draw itself, which layout containers skip
        /// by default.
        /// </summary>
        public MyGrid(ClassAppBase app)
        : base(app)
        {
            theApp = app;
            horizontal = false;
            InitializeComponent(false);
            HeaderStyle = new style();
            SetWillNotDraw(false);
            NewAdapter();
        }
        public MyGrid(ClassAppBase app, bool bHscroll) : base(app)
        {
            theApp = app;
            horizontal = bHscroll;
            InitializeComponent(bHscroll);

            HeaderStyle = new style();
            SetWillNotDraw(false);
            NewAdapter();
        }

        /// <summary>
        /// Makes the tapped row active, redraws so the highlight moves, then raises MyGridItemClick
        /// followed by SelectionChanged.
        /// </summary>
        private void listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ActiveRowIndex = e.Position;
            ((ArrayAdapter)listview.Adapter).NotifyDataSetChanged();
            if (MyGridItemClick != null)
            {
                MyGridItemClick(this, e);
            }
            if (SelectionChanged != null)
            {
                SelectionChanged(this, null);
            }
        }
        /// <summary>
        /// A long press selects the row like a tap but raises no grid events; instead it calls
        /// btEnter_Click on the app's active form when one is set.
        /// </summary>
        private void listview_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            ActiveRowIndex = e.Position;
            ((ArrayAdapter)listview.Adapter).NotifyDataSetChanged();
            if (theApp.activeForm != null)
                theApp.activeForm.btEnter_Click(sender, null);

        }

        /// <summary>
        /// Creating a new adapter makes the ListView drop its recycled row views and ask for every
        /// row again.
        /// </summary>
        public void NewAdapter()
        {
            listview.Adapter = new MyListAdapter(theApp, this);
        }
        /// <summary>
        /// Applies all pending changes: rebuilds Cells, sizes the header strip and list from
        /// bounds, sets dividers, rebuilds the header labels, gives Fill columns their widths and
        /// then redraws the rows. Setting Bounds alone does not resize the header or list, so
        /// Refresh must follow it.
        /// </summary>
        public void Refresh()
        {
            Cells = new Cell[Rows.Count, Columns.Count];
            for (int i = 0; i < Rows.Count; i++)
            {
                for (int j = 0; j < Columns.Count; j++)
                {
                    Cells[i, j] = new Cell(this, i, j);
                }
            }
            // In horizontal mode the existing layout parameters, assigned when the views were
            // added to the scroll layout, are edited in place; the list gets the bounds height
            // less the header, e.g. 400 - 30 = 370.
            if (horizontal)
            {
                labelslayout.LayoutParameters.Height = ColumnHeaderHeight;
                labelslayout.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                listview.LayoutParameters.Height = bounds.Height - ColumnHeaderHeight;
            }
            else
            {
                labelslayout.LayoutParameters = new LinearLayout.LayoutParams(bounds.Width, ColumnHeaderHeight);
                listview.LayoutParameters = new LinearLayout.LayoutParams(bounds.Width, bounds.Height - ColumnHeaderHeight);
            }
            if (GridLines)
            {
                listview.DividerHeight = 1;
            }
            else
            {
                listview.DividerHeight = 0;
            }
            // The header strip is cleared and rebuilt from Columns on every Refresh, so labels
            // always match the current column list.
            if (ColumnHeadersVisible)
            {
                labelslayout.Visibility = ViewStates.Visible;
                labelslayout.RemoveAllViews();
                // width sums all non-Fill columns, so each Fill column gets bounds.Width minus
                // that sum; e.g. bounds 480 with columns of 100 and 150 gives a Fill column 230.
                // This is done before NotifyDataSetChanged so GetView draws rows with the new
                // width.
                int width = 0;
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].AutoSizeColumnMode != AutoSizeColumnMode.Fill)
                    {
                        width = width + Columns[i].Width;
                    }
                }
                for (int i = 0; i < Columns.Count; i++)
                {
                    MyGridLabel label = new MyGridLabel(theApp);
                    // Each label's id is its column index.
                    label.Id = i;
                    label.bitmap = Columns[i].HeaderBitmap;
                    int gl = 0;
                    if (Columns[i].GridLine)
                    {
                        gl = 1;
                    }
                    if (Columns[i].AutoSizeColumnMode == AutoSizeColumnMode.Fill)
                    {
                        Columns[i].Width = bounds.Width - width;
                    }
                    // As in GetView, a column with a grid line gives one pixel to the vertical
                    // separator so label plus line equals Column.Width.
                    label.LayoutParameters = new LinearLayout.LayoutParams(Columns[i].Width-gl, ColumnHeaderHeight);
                    labelslayout.AddView(label);
                    if (Columns[i].GridLine)
                    {
                        LinearLayout l = new LinearLayout(theApp);
                        l.LayoutParameters = new ViewGroup.LayoutParams(1, ColumnHeaderHeight);
                        l.SetBackgroundColor(this.HeaderGridLineColor);
                        labelslayout.AddView(l);
                    }

                    if (HeaderStyle.TextAlignment == Alignment.MiddleLeft)
                    {
                        label.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    }
                    else if (HeaderStyle.TextAlignment == Alignment.MiddleRight)
                    {
                        label.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    }
                    else
                    {
                        label.Gravity = GravityFlags.Center;
                    }
                    // A non-empty header is kept to one line; an empty one is left able to wrap.
                    if (Columns[i].HeaderText != "")
                    {
                        label.SetSingleLine();
                    }
                    label.SetBackgroundColor(HeaderStyle.BackColor);
                    label.SetTextColor(HeaderStyle.ForeColor);
                    label.SetText(Columns[i].HeaderText, TextView.BufferType.Normal);
                    // HeaderStyle.Font must be set before Refresh runs with headers visible, since
                    // its Size, Typeface and Style are read here; header text uses the same 1.4
                    // pixel factor as row text.
                    label.SetTextSize(ComplexUnitType.Px, HeaderStyle.Font.Size * 1.4f);
                    label.SetTypeface(HeaderStyle.Font.Typeface, HeaderStyle.Font.Style);
                }
            }
            else
            {
                // Gone plus zero-size parameters take the header out of the layout entirely, so
                // the list below gets the full bounds height.
                labelslayout.Visibility = ViewStates.Gone;
                labelslayout.LayoutParameters = new LinearLayout.LayoutParams(0, 0);
                if (horizontal)
                {
                    listview.LayoutParameters.Height = bounds.Height;
                }
                else
                {
                    listview.LayoutParameters = new LinearLayout.LayoutParams(bounds.Width, bounds.Height);
                }
                // Fill widths are still worked out with headers hidden, because GetView reads
                // Column.Width for every cell.
                int width = 0;
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].AutoSizeColumnMode != AutoSizeColumnMode.Fill)
                    {
                        width = width + Columns[i].Width;
                    }
                }
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].AutoSizeColumnMode == AutoSizeColumnMode.Fill)
                    {
                        Columns[i].Width = bounds.Width - width;
                    }
                }
            }
            ((ArrayAdapter)listview.Adapter).NotifyDataSetChanged();
            // Clamping after the rows may have shrunk keeps the scroll call below within range.
            if (ActiveRowIndex >= Rows.Count)
                ActiveRowIndex = -1;
            if (ActiveRowIndex != -1)
                listview.SmoothScrollToPosition(ActiveRowIndex);
        }
        /// <summary>
        /// Uses Gone rather than Invisible, so a hidden grid also gives up its space in the layout.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                this.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
                // Only the list is disabled; the header labels are not touched.
                listview.Enabled = enabled;
            }
        }

        public void Focus()
        {
            this.RequestFocus();
        }

        public Color SelectionBackColor
        {
            get
            {
                return selectionbackcolor;

            }
            set
            {
                selectionbackcolor = value;
            }
        }
        public Color SelectionForeColor
        {
            get
            {
                return selectionforecolor;
            }
            set
            {
                selectionforecolor = value;
            }
        }

        public int ColumnHeaderHeight
        {
            get
            {
                return columnheaderheight;
            }

            set
            {
                columnheaderheight = value;
            }
        }
        /// <summary>
        /// The new rectangle becomes AbsoluteLayout parameters, so the control must sit inside an
        /// AbsoluteLayout, and the cached edges are updated together; e.g. Left 10 and Width 200
        /// give Right 210.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
                left = bounds.Left;
                top = bounds.Top;
                width = bounds.Width;
                height = bounds.Height;
                right = bounds.Left + bounds.Width;
                bottom = bounds.Top + bounds.Height;
            }
        }
        /// <summary>
        /// Height, Width, Left and Top each build a new rectangle and pass it through Bounds, so
        /// layout parameters and the cached Right and Bottom stay consistent with one another.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
            }
        }
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
            }
        }
        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
                Bounds = new Rectangle(left, bounds.Top, bounds.Width, bounds.Height);
            }
        }
        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
                Bounds = new Rectangle(bounds.Left, top, bounds.Width, bounds.Height);
            }
        }
        /// <summary>
        /// Read-only and derived from Bounds; it changes when Bounds, Top or Height is set.
        /// </summary>
        public int Bottom
        {
            get
            {
                return bottom;
            }
        }
        public int Right
        {
            get
            {
                return right;
            }
        }
        public style HeaderStyle
        {
            get
            {
                return headerstyle;
            }
            set
            {
                headerstyle = value;
            }
        }
        public bool HeaderVistaStyle
        {
            get
            {
                return headervistastyle;
            }
            set
            {
                headervistastyle = value;
            }
        }
        public bool SelectionVistaStyle
        {
            get
            {
                return selectionvistastyle;
            }
            set
            {
                selectionvistastyle = value;
            }
        }
        /// <summary>
        /// Changing this takes effect at the next Refresh, which shows or hides the header strip.
        /// </summary>
        public bool ColumnHeadersVisible
        {
            get
            {
                return columnheadersvisible;
            }
            set
            {
                columnheadersvisible = value;

            }
        }
        public Color HeaderGridLineColor
        {
            get
            {
                return headergridlinecolor;
            }
            set
            {
                headergridlinecolor = value;
            }
        }
        public Color GridLineColor
        {
            get
            {
                return gridlinecolor;
            }
            set
            {
                gridlinecolor = value;
            }
        }
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        public Color ForeColor
        {
            get
            {
                return forecolor;
            }
            set
            {
                forecolor = value;
            }
        }
        public Color BackColor
        {
            get
            {
                return backcolor;
            }
            set
            {
                backcolor = value;
            }
        }
        public Color AlternatingForeColor
        {
            get
            {
                return alternatingforecolor;
            }
            set
            {
                alternatingforecolor = value;
            }
        }
        public Color AlternatingBackColor
        {
            get
            {
                return alternatingbackcolor;
            }
            set
            {
                alternatingbackcolor = value;
            }
        }
        public bool GridLines
        {
            get
            {
                return gridlines;
            }
            set
            {
                gridlines = value;
            }
        }
        /// <summary>
        /// Used as the pixel height of every cell text view and vertical grid line in GetView.
        /// </summary>
        public int RowHeight
        {
            get
            {
                return rowheight;
            }
            set
            {
                rowheight = value;
            }
        }
        public Cell[,] Cells
        {
            get
            {
                return cells;
            }
            set
            {
                cells = value;
            }
        }
        public enum Alignment
        {
            MiddleLeft,
            MiddleRight,
            MiddleCenter
        }
        /// <summary>
        /// Fill gives a column whatever width the non-Fill columns leave in Bounds.Width, computed
        /// on each Refresh.
        /// </summary>
        public enum AutoSizeColumnMode
        {
            None,
            Fill
        }

        /// <summary>
        /// Moves the active row one step on D-pad up or down, but only on every second event for
        /// those keys: bKeyDel starts true, the first event just sets it false, the second sets it
        /// true and moves. Each move calls Refresh, which also scrolls the list to the new row.
        /// </summary>
        private void listview_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.KeyCode == Keycode.DpadUp)
            {
                if (bKeyDel)
                {
                    bKeyDel = false;
                }
                else
                {
                    bKeyDel = true;
                    // The index stops at the first row; the down branch stops at Rows.Count - 1 in
                    // the same way.
                    if (ActiveRowIndex > 0)
                    {
                        ActiveRowIndex--;
                        Refresh();
                    }
                }
            }
            else if (e.KeyCode == Keycode.DpadDown)
            {
                if (bKeyDel)
                {
                    bKeyDel = false;
                }
                else
                {
                    bKeyDel = true;
                    if (ActiveRowIndex < Rows.Count - 1)
                    {
                        ActiveRowIndex++;
                        Refresh();
                    }
                }
            }
            else
            {
                // Keys other than up and down are left unhandled so normal key handling still
                // applies to them.
                e.Handled = false;
            }
        }


        /// <summary>
        /// Creates the header strip and list and hooks up their click, long-press and key handlers.
        /// With bHscroll, both are stacked in a vertical layout inside a HorizontalScrollView so
        /// header and rows scroll sideways together; otherwise they are added straight to this
        /// vertical layout and hscrolllayout and hscrollview stay detached.
        /// </summary>
        private void InitializeComponent(bool bHscroll)
        {
            labelslayout = new LinearLayout(theApp);
            labelslayout.Orientation = Orientation.Horizontal;
            listview = new ListView(theApp);
            listview.SetBackgroundColor(Color.LightGray);
            listview.ItemClick += listview_ItemClick;
            listview.ItemLongClick += listview_ItemLongClick;
            listview.KeyPress += listview_KeyPress;

            this.Orientation = Orientation.Vertical;

            hscrolllayout = new LinearLayout(theApp);
            hscrollview = new HorizontalScrollView(theApp);

            if (bHscroll)
            {
                hscrolllayout.Orientation = Orientation.Vertical;
                this.AddView(hscrollview);
                hscrolllayout.AddView(labelslayout);
                hscrolllayout.AddView(listview);
                hscrollview.AddView(hscrolllayout);
            }
            else
            {
                this.AddView(labelslayout);
                this.AddView(listview);
            }
        }
    }
    /// <summary>
    /// A child container positioned by Bounds, with the same Visible, Bounds and edge members as
    /// MyGrid.
    /// </summary>
    public class MyPanel : AbsoluteLayout
    {
        private bool visible = true;
        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        int height;
        int width;
        int left;
        int top;
        int bottom;
        int right;

        public MyPanel(ClassAppBase app)
        : base(app)
        {

        }

        public bool Visible
        {
            get
            {
                return visible;
            }

            set
            {
                visible = value;
                this.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            }
        }
        /// <summary>
        /// Writes AbsoluteLayout parameters, so the panel itself has to be placed inside an
        /// AbsoluteLayout; the Height, Width, Left and Top setters all route through here.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
                left = bounds.Left;
                top = bounds.Top;
                width = bounds.Width;
                height = bounds.Height;
                right = bounds.Left + bounds.Width;
                bottom = bounds.Top + bounds.Height;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
            }
        }
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
            }
        }
        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
                Bounds = new Rectangle(left, bounds.Top, bounds.Width, bounds.Height);
            }
        }
        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
                Bounds = new Rectangle(bounds.Left, top, bounds.Width, bounds.Height);
            }
        }
        public int Bottom
        {
            get
            {
                return bottom;
            }
        }
        public int Right
        {
            get
            {
                return right;
            }
        }
    }
    /// <summary>
    /// Draws progress as a coloured TextView inside a white bar, its width set to the filled share
    /// of Bounds.Width each time Value is set.
    /// </summary>
    public class MyProgressBar : LinearLayout
    {
        private int max = 100;
        private int val;
        Color backcolor;
        TextView progressBar;

        private bool visible = true;
        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        int height;
        int width;
        int left;
        int top;
        int bottom;
        int right;

        public MyProgressBar(ClassAppBase app)
        : base(app)
        {
            progressBar = new TextView(app);
            AddView(progressBar);
            SetBackgroundColor(Color.White);
        }
        public int Maximum
        {
            get
            {
                return max;
            }
            set
            {
                max = value;
            }
        }
        /// <summary>
        /// Width is bounds.Width * val / max in integer arithmetic, e.g. 300 * 25 / 100 = 75
        /// pixels. Bounds and Maximum must be set before Value, since the bar is only resized here;
        /// Maximum must not be zero, and Value is not limited to the 0 to Maximum range.
        /// </summary>
        public int Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
                if (bounds != null)
                {
                    progressBar.LayoutParameters = new LinearLayout.LayoutParams(bounds.Width * val / max, bounds.Height);
                }
            }
        }
        public bool Visible
        {
            get
            {
                return visible;
            }

            set
            {
                visible = value;
                this.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            }
        }
        /// <summary>
        /// Only sets the filled part's colour; the unfilled part stays the white set in the
        /// constructor, and there is no getter.
        /// </summary>
        public Color BackColor
        {
            set
            {
                backcolor = value;
                progressBar.SetBackgroundColor(backcolor);
            }
        }
        /// <summary>
        /// Moving or resizing the bar does not rescale the filled part; set Value again afterwards
        /// to match the new width.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
                left = bounds.Left;
                top = bounds.Top;
                width = bounds.Width;
                height = bounds.Height;
                right = bounds.Left + bounds.Width;
                bottom = bounds.Top + bounds.Height;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);
            }
        }
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                Bounds = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);
            }
        }
        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
                Bounds = new Rectangle(left, bounds.Top, bounds.Width, bounds.Height);
            }
        }
        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
                Bounds = new Rectangle(bounds.Left, top, bounds.Width, bounds.Height);
            }
        }
        public int Bottom
        {
            get
            {
                return bottom;
            }
        }
        public int Right
        {
            get
            {
                return right;
            }
        }
    }
}
