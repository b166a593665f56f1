/*
 * A text label that keeps its own rectangle, alignment and font and pushes each one into the
 * Android view when it is set: Bounds into AbsoluteLayout parameters, TextAlignment into Gravity,
 * and Font into typeface and pixel size. Show and Hide switch between Visible and Gone.
 */
using Android.Views;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Text label placed by Bounds in its AbsoluteLayout parent, styled by the app's label tables
    /// through Style.
    /// </summary>
    public class MyLabel : TextView
    {
        /// <summary>
        /// Members run row by row, top to bottom and then left to right within a row; TextAlignment
        /// depends on this order, so the members must not be reordered.
        /// </summary>
        public enum Alignment
        {
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        Alignment alignment = Alignment.TopLeft;
        private Font font;

        public MyLabel(ClassAppBase app)
            : base(app)
        {
        }

        public string Name { get; set; }

        public int Style { get; set; }

        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
                // A null font is stored but leaves the current typeface and size in place.
                if (font != null)
                {
                    SetTypeface(font.Typeface, font.Style);
                    // The size is applied in raw pixels, so the user's font scale does not change
                    // it.
                    SetTextSize(Android.Util.ComplexUnitType.Px, font.Size);
                }
            }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
            }
        }

        public new int Left
        {
            get { return bounds.Left; }
            set { Bounds = new Rectangle(value, bounds.Top, bounds.Width, bounds.Height); }
        }

        public new int Width
        {
            get { return bounds.Width; }
            set { Bounds = new Rectangle(bounds.Left, bounds.Top, value, bounds.Height); }
        }

        public new int Right
        {
            get { return bounds.Left + bounds.Width; }
        }

        public new Alignment TextAlignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                // For BottomCenter (7), 7 is past MiddleRight (5), which gives Bottom, and 7 % 3 =
                // 1 on the next line gives CenterHorizontal.
                GravityFlags vertical = value <= Alignment.TopRight ? GravityFlags.Top : value <= Alignment.MiddleRight ? GravityFlags.CenterVertical : GravityFlags.Bottom;
                int column = (int)value % 3;
                GravityFlags horizontal = column == 0 ? GravityFlags.Left : column == 1 ? GravityFlags.CenterHorizontal : GravityFlags.Right;
                Gravity = vertical | horizontal;
            }
        }

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }
    }
}
