// Stand-in for ImageViews.Rounded.RoundedImageView (an image view with rounded corners; no drawing, keeps the radii).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace ImageViews.Rounded
{
    public class RoundedImageView : ImageView
    {
        public RoundedImageView(Context context) : base(context) { }
        public RoundedImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public float[] CornerRadii { get; } = new float[4];

        public void SetCornerRadius(float topLeft, float topRight, float bottomLeft, float bottomRight)
        {
            CornerRadii[0] = topLeft; CornerRadii[1] = topRight; CornerRadii[2] = bottomLeft; CornerRadii[3] = bottomRight;
        }
    }
}
