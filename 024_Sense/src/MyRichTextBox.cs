/*
 * Wraps an Android EditText in a desktop-style text box API with Visible, Bounds,
 * Left/Top/Width/Height, selection colour and font properties. The position setters all go through
 * Bounds, which sets AbsoluteLayout parameters and caches each edge, so the view only places
 * correctly inside an AbsoluteLayout. FormatRtb turns tab characters into runs of spaces that line
 * up with the pixel stops in SelectionTabs. It measures spaces with SelectionFont, so
 * SelectionFont and SelectionTabs must both be set before it is called.
 */
using System;
using System.Drawing;

using Android.Graphics;
using Android.Widget;
using Android.Text;
using Android.Content;
using Android.Util;
using Color = Android.Graphics.Color;

namespace Sense
{
    public class MyRichTextBox : EditText
    {
        private ClassAppBase theApp;

        private int[] selectiontabs; // Tab positions in pixels
        private Color selectionbackcolor;
        private Color selectioncolor;
        private Font selectionfont;
        private string selectedtext;
        private string rtf;

        private int height = 0;
        private int width = 0;
        private int left = 0;
        private int top = 0;
        private int bottom = 0;
        private int right = 0;

        private bool visible = true;
        /// <summary>
        /// Holds the current placement; each single-edge setter copies its other three values from
        /// here.
        /// </summary>
        private Rectangle bounds = new Rectangle(0, 0, 0, 0);


        /// <summary>
        /// The app object is passed to the EditText base as its Context. The box starts black on
        /// white, with text at the top left and no spelling suggestions, and it is not focusable.
        /// </summary>
        public MyRichTextBox(ClassAppBase app) : base(app)
        {
            SetTextColor(Color.Black);
            SetBackgroundColor(Color.White);
            SetPadding(5, 5, 5, 5);
            Gravity = Android.Views.GravityFlags.Top | Android.Views.GravityFlags.Left; ;
            InputType = InputType | InputTypes.TextFlagNoSuggestions;

            Focusable = false;
            theApp = app;

        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                // Gone also frees the view's layout space, where Invisible would keep it.
                Visibility = visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            }
        }

        public void Focus()
        {
            RequestFocus();
        }
        public void Clear()
        {
            SetText("", TextView.BufferType.Normal);
        }
        public int[] SelectionTabs
        {
            get { return selectiontabs; }
            set { selectiontabs = value; }
        }

        public Color SelectionBackColor
        {
            get { return selectionbackcolor; }
            set { selectionbackcolor = value; }
        }
        public Color SelectionColor
        {
            get { return selectioncolor; }
            set { selectioncolor = value; }
        }
        public Font SelectionFont
        {
            get { return selectionfont; }
            set
            {
                selectionfont = value;
                SetTypeface(selectionfont.Typeface, selectionfont.Style);
                // The size is set in raw pixels at 1.5 times the font Size, and FormatRtb measures
                // with the same factor, so its space widths fit the drawn text.
                SetTextSize(ComplexUnitType.Px, selectionfont.Size * 1.5f);
            }
        }
        public string SelectedText
        {
            get { return selectedtext; }
            set
            {
                selectedtext = value;
                // Appends to the existing text instead of replacing a selection, and the field
                // keeps only the last piece appended.
                this.Text += selectedtext;
            }
        }

        public string Rtf
        {
            get
            {
                // Returns the live Text rather than the stored rtf, so user edits show up here.
                return this.Text;
            }
            set
            {
                rtf = value;
                this.Text = rtf;
            }
        }
        public void FormatRtb()
        {
            int tabnum = 0; // Index of current tab position
            int charspos = 0; // Number of characters since line beginning, excluding tabs
            // Measure width of chars in selection font
            Paint pText = new Paint();
            pText.TextSize = SelectionFont.Size * 1.5f;
            pText.SetTypeface(Typeface.Create(SelectionFont.Typeface, SelectionFont.Style));
            float caretpos;
            // Each non-tab character is counted as one space wide, so the padding only lines up
            // exactly in a font whose glyphs all share that width.
            float charWidth = pText.MeasureText(" "); // Width of an empty space char
            // Text.Length is read again on each pass because inserts make the text longer. The
            // inserted spaces are then visited as ordinary characters and raise charspos, which
            // places the next tab correctly.
            for (var i = 0; i < this.Text.Length; i++)
            {
                if ((Text[i] == '\n') || (Text[i] == '\r')) // CR or LF 
                {
                    tabnum = 0; // reset tab position 
                    charspos = 0; // Number of chars since line begins
                }

                // If tab found, add some empty space chars to push text to tab location

                else if (Text[i] == '\t')
                {
                    caretpos = charspos * charWidth;

                    // Tabs past the last stop get no padding, and the Replace below deletes them.
                    if (SelectionTabs.Length > tabnum)
                    {
                        // With charWidth 10, charspos 3 and a stop at 100, caretpos goes 30, 40 …
                        // 100, which inserts 7 spaces right after the tab.
                        while (caretpos < SelectionTabs[tabnum])
                        {  // Add empty space chars
                            Text = Text.Insert(i + 1, " ");
                            caretpos += charWidth;
                        }

                        tabnum++;
                    }
                }
                else
                {
                    charspos++;
                }
            }
            // Remove the tab chars
            Text = Text.Replace("\t", "");
        }
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                // AbsoluteLayout.LayoutParams takes width, height, x, y in that order.
                LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
                left = bounds.Left;
                top = bounds.Top;
                width = bounds.Width;
                height = bounds.Height;
                // Bounds (10, 20, 100, 50) gives Right 110 and Bottom 70.
                right = bounds.Left + bounds.Width;
                bottom = bounds.Top + bounds.Height;
            }
        }


        public int Height
        {
            get { return height; }

            set
            {
                height = value;
                // Going through Bounds keeps the layout parameters and the cached edges in step
                // with the new value.
                this.Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, height);

            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = value;
                this.Bounds = new Rectangle(bounds.Left, bounds.Top, width, bounds.Height);


            }
        }

        public int Left
        {
            get { return left; }
            set
            {
                left = value;
                this.Bounds = new Rectangle(left, bounds.Top, bounds.Width, bounds.Height);


            }
        }

        public int Top
        {
            get { return top; }
            set
            {
                top = value;
                this.Bounds = new Rectangle(bounds.Left, top, bounds.Width, bounds.Height);

            }
        }

        /// <summary>
        /// Read-only, and it changes only when Bounds is set, either directly or through one of the
        /// edge setters.
        /// </summary>
        public int Bottom
        {
            get { return bottom; }

        }
        public int Right
        {
            get { return right; }

        }
    }
}
