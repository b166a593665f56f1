using Android.Views;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Button made of a layout holding one text view (tv), placed by Bounds in its AbsoluteLayout
    /// parent and styled by the app's button tables through Style.
    /// </summary>
    public class MyButton : LinearLayout
    {
        public TextView tv;
        Rectangle bounds = new Rectangle(0, 0, 0, 0);
        private bool visible = true;

        public MyButton(ClassAppBase app)
            : base(app)
        {
            tv = new TextView(app);
            tv.Gravity = GravityFlags.Center;
            tv.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            AddView(tv);
            Clickable = true;
        }

        public int Style { get; set; }

        public Font Font { get; set; }

        /// <summary>
        /// Drawable id of an image background; without one the button gets the pressed-state shape.
        /// </summary>
        public int? ImageBackground { get; set; }

        public string Text
        {
            get { return tv.Text; }
            set { tv.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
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

        public new int Width
        {
            get { return bounds.Width; }
            set { Bounds = new Rectangle(bounds.Left, bounds.Top, value, bounds.Height); }
        }

        public new int Right
        {
            get { return bounds.Left + bounds.Width; }
        }
    }
}
