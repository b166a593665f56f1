/*
 * Builds the common screen frame for the app's forms: a header panel with icon, title, date/time
 * label, battery bar and small buttons, plus a set of on-screen keyboard buttons. The constructor
 * creates and wires these controls, but their layout waits for the first InitDialog call, which
 * runs OnCreate once to place the header in design units and then scale everything by the app's
 * factors. A 5-second timer refreshes the date and battery only while this form is the app's
 * active form. Keyboard buttons and the Back/Enter keys end in virtual handlers that derived forms
 * override. Focus-change hooks keep focus returning to the last text box or grid the user entered.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Sense.PlanDs;
using Size = Android.Util.Size;
using Math = System.Math;
using System.IO;
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Timers;
using Common; 
using System.Xml;
using Android.App;
using File = Java.IO.File;
using IOException = Java.IO.IOException;

namespace Sense
{
    /// <summary>
    /// Derived forms override the empty virtual click handlers and ModalAction; btTab_Click treats
    /// a FormDb subclass specially.
    /// </summary>
    public class FormBase : AbsoluteLayout
    {
        /// <summary>
        /// Set by c_EnterFocus when a TextBoxDb, TextBoxFi or MyGrid gains focus, and read by
        /// c_EnterNoFocus; stays null until one of them has been focused.
        /// </summary>
        public View lastControlEntered;
        /// <summary>
        /// Hold the scaled left edges of lbDateTime and batteryBar, captured at the end of OnCreate
        /// after ResizeControls.
        /// </summary>
        protected int iLeft1, iLeft2;
        /// <summary>
        /// Guards OnCreate so layout and scaling run only on the first InitDialog; a second run
        /// would scale bounds twice.
        /// </summary>
        private bool bCreated;
        private string name;
        private Color backcolor;
        private bool bshowclose;
        private bool bshowcloserhpf;
        private int hilf;
        private ClassAppBase theapp;
        public MyPanel panelTop;
        public MyIcon iconForm;
        public MyLabel lbHeader;
        public MyLabel lbDateTime;
        public MyProgressBar batteryBar;
        public MyButton btMin;
        public MyButton btExit;
        public MyButton btMinRhpf;
        public MyButton btExitRhpf;
        /// <summary>
        /// Selects the date/time format in SetDateTime: 3, 2 or 1; any other value leaves the label
        /// text unchanged.
        /// </summary>
        protected int iDateTimeVisible = 3;
        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the handler has to marshal to the UI thread.
        /// </summary>
        private System.Timers.Timer timerDateTime;
        public ButtonKeyb btClose;
        public ButtonKeyb btEnter;
        public ButtonKeyb btTab;
        public ButtonKeyb btDel;
        public ButtonKeyb btDown;
        public ButtonKeyb btUp;
        public ButtonKeyb btRight;
        public ButtonKeyb btLeft;

        /// <summary>
        /// theApp must be assigned before InitializeComponent because every control is constructed
        /// with it. Bounds are not set here; that happens in OnCreate.
        /// </summary>
        public FormBase(ClassAppBase app, int theme) : base(app)
        {
            theApp = app;
            InitializeComponent();
            if (!theApp.bShowHeader)
            {
                panelTop.Visible = false;
            }
        }

        /// <summary>
        /// Positions header controls in unscaled design units, one set for landscape (Quer) and one
        /// for other orientations; ResizeControls then multiplies them by the app factors.
        /// </summary>
        private void OnCreate()
        {
            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                panelTop.Bounds = new Rectangle(0, 0, (int)(theApp.iDefaultWidth), theApp.PanelTopHeight);

                if (theApp.bShowHeaderIcon)
                {
                    iconForm.Bounds = new Rectangle(0, 0, 35, 35);
                    lbHeader.Bounds = new Rectangle(35, 5, 500, 30);
                }
                else
                {
                    iconForm.Visible = false;
                    lbHeader.Bounds = new Rectangle(0, 5, 535, 30);
                }
                if (ShowCloseButton && theApp.bFullScreen)
                {
                    lbDateTime.Bounds = new Rectangle(615, 5, 253, 30);
                }
                else
                {
                    lbDateTime.Bounds = new Rectangle(615, 5, 285, 30);
                }
                if (!theApp.bFullScreen)
                {
                    lbDateTime.Bounds = new Rectangle(615, 5, 315, 30);
                }

                lbDateTime.Bounds = new Rectangle(715, 5, 219, 30);

                // Each control is chained to the right edge of the one before it: with the label
                // at 715 and width 219 the edge is 934, so the bar covers 944–1014, btMin
                // 1024–1050 and btExit 1052–1078.
                batteryBar.Bounds = new Rectangle(lbDateTime.Right + 10, 6, 70, 22);
                btMin.Bounds = new Rectangle(batteryBar.Right + 10, 6, 26, 22);
                btExit.Bounds = new Rectangle(btMin.Right + 2, 6, 26, 22);
                // Anchored to the right edge: 54 is 26 + 2 + 26, so btExitRhpf ends exactly at
                // iDefaultWidth; the portrait branch uses 74 = 36 + 2 + 36 for the same result.
                btMinRhpf.Bounds = new Rectangle((int)(theApp.iDefaultWidth) - 54, 2, 26, 22);
                btExitRhpf.Bounds = new Rectangle(btMinRhpf.Right + 2, 2, 26, 22);

            }
            else
            {
                panelTop.Bounds = new Rectangle(0, 0, 600, theApp.PanelTopHeight);

                if (theApp.bShowHeaderIcon)
                {
                    iconForm.Bounds = new Rectangle(0, 0, 50, 50);
                    lbHeader.Bounds = new Rectangle(50, 0, 400, 50);
                }
                else
                {
                    iconForm.Visible = false;
                    lbHeader.Bounds = new Rectangle(0, 0, 450, 50);
                }

                if (ShowCloseButton && theApp.bFullScreen)
                {
                    lbDateTime.Bounds = new Rectangle(340, 0, 90, 50);
                }
                else
                {
                    lbDateTime.Bounds = new Rectangle(378, 0, 90, 50);
                }

                if (!theApp.bFullScreen)
                {
                    lbDateTime.Bounds = new Rectangle(425, 0, 90, 50);
                }

                lbDateTime.Bounds = new Rectangle(290, 0, 225, 50);

                batteryBar.Bounds = new Rectangle(lbDateTime.Right + 10, 7, 65, 36);
                btMin.Bounds = new Rectangle(batteryBar.Right + 10, 7, 36, 36);
                btExit.Bounds = new Rectangle(btMin.Right + 2, 7, 36, 36);
                btMinRhpf.Bounds = new Rectangle((int)(theApp.iDefaultWidth) - 74, 0, 36, 36);
                btExitRhpf.Bounds = new Rectangle(btMinRhpf.Right + 2, 0, 36, 36);

            }

            // Only the Rhpf pair keeps this flag-driven visibility; btMin and btExit are forced
            // hidden just below.
            btExit.Visible = ShowCloseButton && theApp.bFullScreen;
            btMinRhpf.Visible = ShowCloseButtonRhpf && theApp.bFullScreen;
            btExitRhpf.Visible = ShowCloseButtonRhpf && theApp.bFullScreen;

            //  (26MAR2023) 5) Ausgebranntes Eink Display bei Menü
            btMin.Width = 0;
            btExit.Width = 0;
            // Because these lines run after the visibility assignment above, btMin and btExit stay
            // hidden and zero-width whatever ShowCloseButton says.
            btMin.Visible = false;
            btExit.Visible = false;

            // The setter also applies the colour to the view at once.
            BackColor = theApp.BackColorForm;
            // Must follow the bounds above so they are scaled from design units; it walks the
            // whole view tree, including panelTop's children.
            ResizeControls(this);

            // Set after ResizeControls because that call gives every style-0 label left gravity,
            // and lbDateTime has style 0.
            lbDateTime.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;

            // Captured after scaling, so these are screen pixels, not design units.
            iLeft1 = lbDateTime.Left;
            iLeft2 = batteryBar.Left;

            SetDateTime();
        }

        /// <summary>
        /// Each part is zero-padded to two digits (year to four), so day 5, month 3, hour 9, minute
        /// 7 in landscape mode 3 gives "05.03.&lt;year&gt;    09:07". Portrait mode 2 shows
        /// "05.03." without a year, and portrait modes 3 and 1 both show only the time.
        /// </summary>
        private void SetDateTime()
        {
            System.DateTime aktdatetime;
            aktdatetime = System.DateTime.Now;

            if (theApp.orientation == ClassAppBase.Orientation.Quer)
            {
                if (iDateTimeVisible == 3)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Day) + "." + string.Format("{0,2:00}", aktdatetime.Month) + "." +
                        string.Format("{0,4:0000}", aktdatetime.Year) + "    " + string.Format("{0,2:00}", aktdatetime.Hour) + ":" + string.Format("{0,2:00}", aktdatetime.Minute);

                if (iDateTimeVisible == 2)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Day) + "." + string.Format("{0,2:00}", aktdatetime.Month) + "." +
                        string.Format("{0,4:0000}", aktdatetime.Year);
                if (iDateTimeVisible == 1)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Hour) + ":" + string.Format("{0,2:00}", aktdatetime.Minute);
            }
            else
            {
                if (iDateTimeVisible == 3)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Hour) + ":" + string.Format("{0,2:00}", aktdatetime.Minute);

                if (iDateTimeVisible == 2)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Day) + "." + string.Format("{0,2:00}", aktdatetime.Month) + ".";
                if (iDateTimeVisible == 1)
                    lbDateTime.Text = string.Format("{0,2:00}", aktdatetime.Hour) + ":" + string.Format("{0,2:00}", aktdatetime.Minute);
            }

            // Reads the battery state on every refresh, both from InitDialog and from the timer.
            batteryBar.Value = GetBatteryPercent();

            // red
            if (batteryBar.Value > 20)
            {
                // Green above 20 percent; 20 or less turns the bar red.
                batteryBar.BackColor = Color.Green;
            }
            else
            {
                batteryBar.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// The first call lays out and scales the form; every call refreshes the header and
        /// requests focus so key presses reach OnKeyDown. Focus contains no await, so it completes
        /// synchronously.
        /// </summary>
        public virtual async Task InitDialog()
        {
            if (!bCreated)
            {
                OnCreate();
                bCreated = true;
            }

            SetDateTime();
            await Focus();
        }

        /// <summary>
        /// Registering a null receiver for ACTION_BATTERY_CHANGED returns the last sticky battery
        /// intent without subscribing. The result is floor(level × 100 / scale): level 45 of 100
        /// gives 45, and level 3 of 4 gives 75. If both extras are missing they default to -1, and
        /// the result is 100.
        /// </summary>
        public int GetBatteryPercent()
        {
            IntentFilter iFilter = new IntentFilter(Intent.ActionBatteryChanged);
            Intent battery = theApp.RegisterReceiver(null, iFilter);
            int level = battery.GetIntExtra(BatteryManager.ExtraLevel, -1);
            int scale = battery.GetIntExtra(BatteryManager.ExtraScale, -1);

            return (int)Math.Floor((double)(level * 100) / scale);
        }

        /// <summary>
        /// Makes the form itself focusable, including in touch mode, so it can receive the Back and
        /// Enter keys handled in OnKeyDown.
        /// </summary>
        public virtual async Task Focus()
        {
            Focusable = true;
            FocusableInTouchMode = true;
            RequestFocus();
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Keeps the colour in a field because the Android view does not return it as a Color.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return backcolor;
            }

            set
            {
                backcolor = value;
                SetBackgroundColor(backcolor);
            }
        }

        /// <summary>
        /// Does nothing and returns at once.
        /// </summary>
        public void Refresh() 
        {
            return; 
        }

        /// <summary>
        /// Read only by OnCreate, so changing it after the first InitDialog does not change the
        /// header.
        /// </summary>
        public bool ShowCloseButton
        {
            get
            {
                return bshowclose;
            }

            set
            {
                bshowclose = value;
            }
        }

        /// <summary>
        /// Like ShowCloseButton, only OnCreate reads it, where it controls the two buttons anchored
        /// at the right edge.
        /// </summary>
        public bool ShowCloseButtonRhpf
        {
            get
            {
                return bshowcloserhpf;
            }

            set
            {
                bshowcloserhpf = value;
            }
        }

        /// <summary>
        /// Casts e to FocusChangeEventArgs and records the sender only when it gains focus, not
        /// when it loses it.
        /// </summary>
        private void c_EnterFocus(object sender, EventArgs e)
        {
            if (sender is View && ((View.FocusChangeEventArgs)e).HasFocus)
            {
                lastControlEntered = (View)sender;
            }
        }

        /// <summary>
        /// Attached to every control that is not an input control and runs on both gain and loss of
        /// focus, pushing focus back to the last text box or grid. It does nothing until one of
        /// those has been focused.
        /// </summary>
        private void c_EnterNoFocus(object sender, EventArgs e)
        {
            if (lastControlEntered != null)
            {
                lastControlEntered.RequestFocus();
            }
        }

        /// <summary>
        /// Recurses through the view tree. For each child it attaches one focus handler, scales
        /// padding, scales Bounds for known types, and applies style-indexed fonts and colours.
        /// With fFactorX 1.5 and fFactorY 2, bounds (10, 20, 100, 30) become (15, 40, 150, 60), and
        /// each product is truncated by the int cast. Handlers are added on every call, so it must
        /// run once per view tree.
        /// </summary>
        private void ResizeControls(ViewGroup ctrl)
        {
            for (int i = 0; i < ctrl.ChildCount; i++)
            {
                View c = ctrl.GetChildAt(i);

                // These three types count as input controls whose focus is remembered; all others
                // hand focus back.
                if (c is TextBoxDb || c is TextBoxFi || c is MyGrid)
                {
                    c.FocusChange += c_EnterFocus;
                }
                else
                {
                    c.FocusChange += c_EnterNoFocus;
                }

                // Horizontal padding uses the X factor and vertical padding the Y factor,
                // truncated like the bounds.
                c.SetPadding((int)(c.PaddingLeft * theApp.fFactorX),
                                (int)(c.PaddingTop * theApp.fFactorY),
                                (int)(c.PaddingRight * theApp.fFactorX),
                                (int)(c.PaddingBottom * theApp.fFactorY));

                if (c is MyIcon)
                {
                    MyIcon myt = (MyIcon)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                }

                if (c is MyProgressBar)
                {
                    MyProgressBar myt = (MyProgressBar)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                }

                if (c is MyGrid)
                {
                    MyGrid myt = (MyGrid)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                        // Fixed-width columns get both Width and MinimumWidth scaled; Fill columns
                        // are left alone because they size themselves to the remaining space.
                        for (int j = 0; j < myt.Columns.Count; j++)
                        {
                            if (myt.Columns[j].AutoSizeColumnMode != MyGrid.AutoSizeColumnMode.Fill)
                                myt.Columns[j].Width = myt.Columns[j].MinimumWidth = (int)(myt.Columns[j].Width * theApp.fFactorX);
                        }
                    }
                }

                if (c is MyPanel)
                {
                    MyPanel myt = (MyPanel)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                    // Tag "0" gives the plain panel colour and "1" a top-to-bottom gradient from
                    // the key colour to white; any other tag keeps its background. panelTop is
                    // tagged "0".
                    if ((string)c.Tag == "0") ((MyPanel)c).SetBackgroundColor(theApp.BackColorPanel);
                    if ((string)c.Tag == "1") ((MyPanel)c).SetBackgroundDrawable(new GradientDrawable(GradientDrawable.Orientation.TopBottom, new int[] { theApp.BackColorKey, Color.White }));
                }

                if (c is MyButton)
                {
                    MyButton myt = (MyButton)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }

                    // Style indexes theApp's button arrays; 99 is a fixed look handled separately
                    // below.
                    int style = myt.Style;

                    if (style != 99)
                    {
                        // Text size is 1.4 times the style's font size, in raw pixels.
                        myt.Font = new Font(theApp.FontGeneral,
                            theApp.FontSizeButton[style],
                            theApp.FontStyleButton[style]);
                        ((MyButton)c).tv.SetTextSize(ComplexUnitType.Px, theApp.FontSizeButton[style] * 1.4f);
                        ((MyButton)c).tv.SetTypeface(myt.Font.Typeface, theApp.FontStyleButton[style]);

                        // Style 3 gets only font and size; colours and drawables are left as they
                        // are.
                        if (style != 3)
                        {
                            ((MyButton)c).tv.SetTextColor(theApp.ForeColorButton[style]);
                            ((MyButton)c).SetBackgroundColor(theApp.BackColorButton[style]);
                            // Eight values give x and y radii for all four corners, here 10 each.
                            RoundRectShape rectShape = new Android.Graphics.Drawables.Shapes.RoundRectShape(new float[] { 10, 10, 10, 10, 10, 10, 10, 10 }, null, null);

                            ShapeDrawable shapeDrawableRePr = new CustomShapeDrawable(rectShape,
                                theApp.BackColorPressedButton[style], 128);
                            // Only for buttons without an image background: this replaces the
                            // plain colour set above with a state list that has a pressed entry
                            // only.
                            if (!((MyButton)c).ImageBackground.HasValue)
                            {
                                var _stateListDrawable = new StateListDrawable();
                                _stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, shapeDrawableRePr);
                                ((MyButton)c).SetBackgroundDrawable(_stateListDrawable);
                            }

                            // Style 4 is used by the header's "_" and "X" buttons: white text,
                            // radius 5, a light grey shape for "_" and a red shape for "X",
                            // applied to the inner text view.
                            if (style == 4)
                            {
                                ((MyButton)c).tv.SetTextColor(Color.White);
                                rectShape = new Android.Graphics.Drawables.Shapes.RoundRectShape(new float[] { 5, 5, 5, 5, 5, 5, 5, 5 }, null, null);
                                shapeDrawableRePr = new CustomShapeDrawable(rectShape,
                                    theApp.BackColorPressedButton[style], 128);
                                if (((MyButton)c).Text == "_") shapeDrawableRePr = new CustomShapeDrawable(rectShape, Color.LightGray, 128);
                                if (((MyButton)c).Text == "X") shapeDrawableRePr = new CustomShapeDrawable(rectShape, Color.Red, 128);
                                ((MyButton)c).tv.SetBackgroundDrawable(shapeDrawableRePr);
                            }
                        }
                    }

                    // Fixed look independent of the style arrays: 19.6 scaled by fFactorFont,
                    // black text on a white rounded shape, with the font style of entry 0.
                    if (style == 99)
                    {
                        myt.Font = new Font(theApp.FontGeneral,
                            19.6f * theApp.fFactorFont,
                            theApp.FontStyleButton[0]);

                        ((MyButton)c).tv.SetTextSize(ComplexUnitType.Px, 19.6f * theApp.fFactorFont);
                        ((MyButton)c).tv.SetTypeface(myt.Font.Typeface, theApp.FontStyleButton[0]);
                        ((MyButton)c).tv.SetTextColor(Color.Black);
                        ShapeDrawable shapeDrawab = new CustomShapeDrawable(new RoundRectShape(new float[] { 5, 5, 5, 5, 5, 5, 5, 5 }, null, null), Color.White, 255);
                        ((MyButton)c).tv.SetBackgroundDrawable(shapeDrawab);
                    }
                }

                // Style 0 labels get left, vertically centred text; OnCreate later overrides this
                // for lbDateTime.
                if (c is MyLabel)
                {
                    MyLabel myt = (MyLabel)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                    int style = ((MyLabel)c).Style;
                    myt.Font = new Font(theApp.FontGeneral, theApp.FontSizeLabel[style], theApp.FontStyleLabel[style]);
                    ((MyLabel)c).SetTextColor(theApp.ForeColorLabel[style]);
                    ((MyLabel)c).SetBackgroundColor(theApp.BackColorLabel[style]);

                    if (style == 0)
                    {
                        ((MyLabel)c).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                    }
                }

                if (c is MyRichTextBox)
                {
                    MyRichTextBox myt = (MyRichTextBox)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                }

                if (c is MyCheckBox)
                {
                    MyCheckBox myt = (MyCheckBox)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));

                        // The checkbox glyph size is scaled with the same factors as its bounds.
                        myt.CheckBoxSize = new Size((int)(myt.CheckBoxSize.Width * theApp.fFactorX), (int)(myt.CheckBoxSize.Height * theApp.fFactorY));
                    }
                }

                if (c is TextBoxDb)
                {
                    TextBoxDb myt = (TextBoxDb)c;
                    if (myt.Bounds != null)
                    {
                        myt.Bounds = new Rectangle((int)(myt.Bounds.Left * theApp.fFactorX), (int)(myt.Bounds.Top * theApp.fFactorY),
                            (int)(myt.Bounds.Width * theApp.fFactorX), (int)(myt.Bounds.Height * theApp.fFactorY));
                    }
                    int style = ((TextBoxDb)c).Style;
                    myt.Font = new Font(theApp.FontGeneral, theApp.FontSizeTextBox[style], theApp.FontStyleTextBox[style]);
                    ((TextBoxDb)c).ForeColor = theApp.ForeColorTextBox[style];
                    ((TextBoxDb)c).BackColor = theApp.BackColorTextBox[style];
                    ((TextBoxDb)c).SelectedBackColor = theApp.SelectionBackColorTextBox[style];     
                    ((TextBoxDb)c).SelectedForeColor = theApp.SelectionForeColorTextBox[style];

                    // In style 1, numeric fields are right-aligned and all others left-aligned,
                    // both vertically centred.
                    if (style == 1)
                    {
                        if (((TextBoxDb)c).ValidateFor == ValidationType.Numeric)
                        {
                            ((TextView)c).Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
                        }
                        else
                        {
                            ((TextView)c).Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                        }
                    }
                }

                // Recursion runs after the container's own bounds are scaled, so nested panels
                // such as panelTop have their children scaled too.
                if (c is ViewGroup)
                {
                    ResizeControls((ViewGroup)c);
                }
            }
        }

        public int Hilf
        {
            get
            {
                return hilf;
            }

            set
            {
                hilf = value;
            }
        }

        /// <summary>
        /// Virtual so derived forms can return a more specific app object; the constructor assigns
        /// it before any control is built.
        /// </summary>
        public virtual ClassAppBase theApp
        {
            get
            {
                return theapp;
            }

            set
            {
                theapp = value;
            }
        }

        /// <summary>
        /// Empty hook; btClose and the Back key both call it, the latter with null arguments.
        /// </summary>
        public virtual void btClose_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook; btEnter and the Enter key both call it, the latter with null arguments.
        /// </summary>
        public virtual void btEnter_Click(object sender, EventArgs e)
        {
        }

        private void btEnter2_Click(object sender, EventArgs e)
        {
        }

        private void btClose2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook for derived forms; no control in this class is wired to it.
        /// </summary>
        public virtual void bt123_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Empty hook for derived forms; no control in this class is wired to it.
        /// </summary>
        public virtual void btSonder_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Plays the key sound, then injects a MetaLeft down/up pair. Below SDK level 33 it uses
        /// Instrumentation on a background task, because its synchronous send is not allowed on the
        /// main thread. Otherwise it sends through a BaseInputConnection on the activity's root
        /// view, which requires Context to be an Activity.
        /// </summary>
        public virtual void btLeft_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();

            if ((int)Build.VERSION.SdkInt < 33)
                System.Threading.Tasks.Task.Factory.StartNew(() => (new Instrumentation()).SendKeyDownUpSync(Keycode.MetaLeft));
            else
            {
                InputConnection ic = new BaseInputConnection((((Android.App.Activity)this.Context).Window).DecorView.RootView, true);
                KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.MetaLeft);
                KeyEvent l = new KeyEvent(KeyEventActions.Up, Keycode.MetaLeft);
                ic.SendKeyEvent(k);
                ic.SendKeyEvent(l);
            }
        }

        /// <summary>
        /// Same path as btLeft_Click, with MetaRight.
        /// </summary>
        public virtual void btRight_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();

            if ((int)Build.VERSION.SdkInt < 33)
                System.Threading.Tasks.Task.Factory.StartNew(() => (new Instrumentation()).SendKeyDownUpSync(Keycode.MetaRight));
            else
            {
                InputConnection ic = new BaseInputConnection((((Android.App.Activity)this.Context).Window).DecorView.RootView, true);
                KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.MetaRight);
                KeyEvent l = new KeyEvent(KeyEventActions.Up, Keycode.MetaRight);
                ic.SendKeyEvent(k);
                ic.SendKeyEvent(l);
            }
        }

        /// <summary>
        /// Same path as btLeft_Click, with DpadUp, after writing a console trace line.
        /// </summary>
        public virtual void btUp_Click(object sender, EventArgs e)
        {
            System.Console.WriteLine("--- btUp_Click ---");
            theApp.PlayKeyboard();

            if ((int)Build.VERSION.SdkInt < 33)
                System.Threading.Tasks.Task.Factory.StartNew(() => (new Instrumentation()).SendKeyDownUpSync(Keycode.DpadUp));
            else
            {
                InputConnection ic = new BaseInputConnection((((Android.App.Activity)this.Context).Window).DecorView.RootView, true);
                KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.DpadUp);
                KeyEvent l = new KeyEvent(KeyEventActions.Up, Keycode.DpadUp);
                ic.SendKeyEvent(k);
                ic.SendKeyEvent(l);
            }
        }

        /// <summary>
        /// Same path as btLeft_Click, with DpadDown, after writing a console trace line.
        /// </summary>
        public virtual void btDown_Click(object sender, EventArgs e)
        {
            System.Console.WriteLine("--- btDown_Click ---");
            theApp.PlayKeyboard();

            if ((int)Build.VERSION.SdkInt < 33)
                System.Threading.Tasks.Task.Factory.StartNew(() => (new Instrumentation()).SendKeyDownUpSync(Keycode.DpadDown));
            else
            {
                InputConnection ic = new BaseInputConnection((((Android.App.Activity)this.Context).Window).DecorView.RootView, true);
                KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.DpadDown);
                KeyEvent l = new KeyEvent(KeyEventActions.Up, Keycode.DpadDown);
                ic.SendKeyEvent(k);
                ic.SendKeyEvent(l);
            }
        }

        /// <summary>
        /// Same path as btLeft_Click, with Del; it is protected, unlike the other key handlers.
        /// </summary>
        protected virtual void btDel_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();

            if ((int)Build.VERSION.SdkInt < 33)
                System.Threading.Tasks.Task.Factory.StartNew(() => (new Instrumentation()).SendKeyDownUpSync(Keycode.Del));
            else
            {
                InputConnection ic = new BaseInputConnection((((Android.App.Activity)this.Context).Window).DecorView.RootView, true);
                KeyEvent k = new KeyEvent(KeyEventActions.Down, Keycode.Del);
                KeyEvent l = new KeyEvent(KeyEventActions.Up, Keycode.Del);
                ic.SendKeyEvent(k);
                ic.SendKeyEvent(l);
            }
        }

        /// <summary>
        /// Only a FormDb with an active field reacts: Tab is passed straight to that field's
        /// OnKeyDown with a null event. On other forms only the sound plays.
        /// </summary>
        public virtual void btTab_Click(object sender, EventArgs e)
        {
            theApp.PlayKeyboard();

            if (this is FormDb)
            {
                FormDb myForm = (FormDb)this;
                if (myForm.ActField!=null) myForm.ActField.OnKeyDown(Keycode.Tab, null);
            }
        }

        #region Backbutton
        /// <summary>
        /// Reached only while the form has focus (see Focus). Back and Enter are consumed and
        /// routed to the virtual handlers; all other keys go to the base layout.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                theApp.PlayKeyboard();

                btClose_Click(null, null);

                return true;
            }
            else if (keyCode == Keycode.Enter)
            {
                theApp.PlayKeyboard();

                btEnter_Click(null, null);

                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }
        #endregion

        /// <summary>
        /// Runs on a timer thread; the update is posted to the UI thread and skipped unless this
        /// form is the active one, so timers of hidden forms keep ticking without touching their
        /// views.
        /// </summary>
        private void timerDateTime_Tick(object sender, EventArgs e)
        {
            theApp.RunOnUiThread(() =>
            {
                if (this == theApp.activeForm) SetDateTime();
            });
        }

        private void btMin_Click(object sender, EventArgs e)
        {
        }

        private void btExit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook for derived forms.
        /// </summary>
        public virtual void ModalAction(int type) { }

        #region Component Designer generated code

        /// <summary>
        /// Creates all controls with theApp as context and wires their events. Header controls are
        /// added to panelTop, and keyboard buttons directly to the form without bounds. The Rhpf
        /// buttons share the btMin and btExit handlers. The timer starts here, so ticks can arrive
        /// before the first InitDialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new MyPanel(theApp);
            this.iconForm = new MyIcon(theApp);
            this.lbHeader = new MyLabel(theApp);
            this.lbDateTime = new MyLabel(theApp);
            this.batteryBar = new MyProgressBar(theApp);
            this.btMin = new MyButton(theApp);
            this.btExit = new MyButton(theApp);
            this.btMinRhpf = new MyButton(theApp);
            this.btExitRhpf = new MyButton(theApp);

            this.timerDateTime = new System.Timers.Timer();

            this.btClose = new ButtonKeyb(theApp);
            this.btTab = new ButtonKeyb(theApp);
            this.btEnter = new ButtonKeyb(theApp);
            this.btDel = new ButtonKeyb(theApp);
            this.btDown = new ButtonKeyb(theApp);
            this.btRight = new ButtonKeyb(theApp);
            this.btLeft = new ButtonKeyb(theApp);
            this.btUp = new ButtonKeyb(theApp);

            this.panelTop.Tag = "0";

            this.iconForm.SetScaleType(ImageView.ScaleType.FitXy);

            this.lbHeader.Style = 00;

            this.lbDateTime.Style = 00;            

            this.btMin.Text = "_";
            this.btMin.Style = 4;
            this.btMin.Click += new System.EventHandler(this.btMin_Click);

            this.btExit.Text = "X";
            this.btExit.Style = 4;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);

            this.btMinRhpf.Text = "_";
            this.btMinRhpf.Style = 4;
            this.btMinRhpf.Click += new System.EventHandler(this.btMin_Click);

            this.btExitRhpf.Text = "X";
            this.btExitRhpf.Style = 4;
            this.btExitRhpf.Click += new System.EventHandler(this.btExit_Click);

            this.btClose.Name = "btClose";
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            this.btTab.Name = "btTab";
            this.btTab.Click += new System.EventHandler(this.btTab_Click);
            this.btEnter.Name = "btEnter";
            this.btEnter.Click += new System.EventHandler(this.btEnter_Click);
            this.btDel.Name = "btDel";
            this.btDel.Click += new System.EventHandler(this.btDel_Click);
            this.btDown.Name = "btDown";
            this.btDown.Click += new System.EventHandler(this.btDown_Click);
            this.btLeft.Name = "btLeft";
            this.btLeft.Click += new System.EventHandler(this.btLeft_Click);
            this.btRight.Name = "btRight";
            this.btRight.Click += new System.EventHandler(this.btRight_Click);
            this.btUp.Name = "btUp";
            this.btUp.Click += new System.EventHandler(this.btUp_Click);
            this.LayoutParameters = new FrameLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            
            this.timerDateTime.Interval = 5000;
            this.timerDateTime.Elapsed += new System.Timers.ElapsedEventHandler(this.timerDateTime_Tick);
            this.timerDateTime.Enabled = true;

            this.AddView(this.panelTop);
            this.panelTop.AddView(this.iconForm);
            this.panelTop.AddView(this.lbHeader);
            this.panelTop.AddView(this.lbDateTime);
            this.panelTop.AddView(this.batteryBar);
            this.panelTop.AddView(this.btMin);
            this.panelTop.AddView(this.btExit);
            this.AddView(this.btClose);
            this.AddView(this.btEnter);
            this.AddView(this.btTab);
            this.AddView(this.btDel);
            this.AddView(this.btDown);
            this.AddView(this.btUp);
            this.AddView(this.btRight);
            this.AddView(this.btLeft);
            this.panelTop.AddView(this.btMinRhpf);
            this.panelTop.AddView(this.btExitRhpf);
        }
        #endregion

    }
}
