/*
 * An icon view whose Bounds setter turns a rectangle into AbsoluteLayout layout parameters and
 * whose Visible flag switches it between shown and Gone.
 */
using Android.Views;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Form header icon placed by Bounds in its AbsoluteLayout parent.
    /// </summary>
    public class MyIcon : ImageView
    {
        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        private bool visible = true;

        public MyIcon(ClassAppBase app)
            : base(app)
        {
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                // Gone frees the icon's space in the layout, unlike Invisible; the flag is kept
                // separately, so a direct change to Visibility leaves Visible stale.
                this.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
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
    }
}
