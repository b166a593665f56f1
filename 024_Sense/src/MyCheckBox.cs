using Android.Widget;
using Size = Android.Util.Size;

namespace Sense
{
    /// <summary>
    /// Check box placed by Bounds in its AbsoluteLayout parent; CheckBoxSize is the size of its box.
    /// </summary>
    public class MyCheckBox : CheckBox
    {
        Rectangle bounds = new Rectangle(0, 0, 0, 0);

        public MyCheckBox(ClassAppBase app)
            : base(app)
        {
            CheckBoxSize = new Size(0, 0);
        }

        public Size CheckBoxSize { get; set; }

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                this.LayoutParameters = new AbsoluteLayout.LayoutParams(bounds.Width, bounds.Height, bounds.Left, bounds.Top);
            }
        }
    }
}
