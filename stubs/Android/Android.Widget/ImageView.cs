// Stand-in for android.widget.ImageView: remembers which image it shows (resource name, bitmap or drawable).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public Android.Graphics.Matrix ImageMatrix { get; set; } = new Android.Graphics.Matrix();

        public bool AdjustViewBounds { get; set; }
        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// defStyleAttr is dropped here, unlike Android, which applies it.
        /// </summary>
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Name of the drawable shown (stand-in record).</summary>
        public string ImageResourceName { get; set; }
        public Android.Graphics.Bitmap ImageBitmap { get; private set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public ScaleType CurrentScaleType { get; set; }

        public void SetImageResource(int resId) { ImageResourceName = ResourceTable.GetName("Drawable", resId, Context?.GetType().Assembly) ?? ResourceTable.GetName("Mipmap", resId, Context?.GetType().Assembly); Drawable = null; ImageBitmap = null; }
        /// <summary>
        /// Drawable stays unchanged; Android replaces it with a bitmap drawable.
        /// </summary>
        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm) { ImageBitmap = bm; ImageResourceName = null; }
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable d) { Drawable = d; ImageResourceName = d?.ResourceName; ImageBitmap = (d as Android.Graphics.Drawables.BitmapDrawable)?.Bitmap; }
        /// <summary>
        /// Only the URI text is kept; Drawable and ImageBitmap are left as before.
        /// </summary>
        public void SetImageURI(Android.Net.Uri uri) { ImageResourceName = uri?.ToString(); }
        public void SetScaleType(ScaleType type) => CurrentScaleType = type;

        public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitEnd, FitStart, FitXy, Matrix }
    }
}
