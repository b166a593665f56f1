/*
 * Places an on-screen key button in an AbsoluteLayout by a stored rectangle. Every coordinate
 * setter builds a new rectangle and goes through Bounds, which replaces the view's
 * LayoutParameters, so the stored rectangle and the layout stay in step.
 */
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// One key of the on-screen keyboard. Index is the key's position in the keyboard's key array;
    /// ClassKeyboard finds it by Type.GetType("Sense.ClassKeyButton"), so it lives in this assembly.
    /// </summary>
    public class ClassKeyButton : Button
    {
        Rectangle bounds = new Rectangle(0, 0, 0, 0);

        public ClassKeyButton(ClassAppBase app)
            : base(app)
        {
        }

        public int Index { get; set; }

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                // AbsoluteLayout.LayoutParams takes width and height before x and y, the reverse
                // of the rectangle's order.
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
            }
        }

        /// <summary>
        /// These hide View's own Left, Top and the rest, so they apply only through a
        /// ClassKeyButton reference; read through a View reference, they give the laid-out position
        /// instead.
        /// </summary>
        public new int Left
        {
            get { return bounds.Left; }
            set { Bounds = new Rectangle(value, bounds.Top, bounds.Width, bounds.Height); }
        }

        public new int Top
        {
            get { return bounds.Top; }
            set { Bounds = new Rectangle(bounds.Left, value, bounds.Width, bounds.Height); }
        }

        public new int Width
        {
            get { return bounds.Width; }
            set { Bounds = new Rectangle(bounds.Left, bounds.Top, value, bounds.Height); }
        }

        public new int Height
        {
            get { return bounds.Height; }
            set { Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, value); }
        }

        public new int Right
        {
            get { return bounds.Left + bounds.Width; }
        }

        public new int Bottom
        {
            get { return bounds.Top + bounds.Height; }
        }
    }
}
