// Stand-in for FFImageLoading.Views.ImageViewAsync: the ImageView that images are loaded into.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
