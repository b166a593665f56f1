using System;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace AppServices.Utility
{
    /// <summary>
    /// Bitmap work for the photo of a request: preview, recycling and the compressed bytes sent.
    /// </summary>
    public static class BitmapHelpers
    {
        /// <summary>
        /// A copy scaled to width x height and turned by the given degrees; null without a bitmap.
        /// </summary>
        public static Bitmap resizeAndRotate(Bitmap bitmap, int width, int height, int degrees)
        {
            if (bitmap == null)
                return null;
            Matrix matrix = new Matrix();
            matrix.PostRotate(degrees);
            Bitmap scaled = Bitmap.CreateScaledBitmap(bitmap, width, height, true);
            return Bitmap.CreateBitmap(scaled, 0, 0, scaled.Width, scaled.Height, matrix, true);
        }

        /// <summary>
        /// Frees the bitmap the image view shows.
        /// </summary>
        public static void RecycleBitmap(this ImageView imageView)
        {
            if (imageView == null)
                return;
            BitmapDrawable shown = imageView.Drawable as BitmapDrawable;
            if (shown != null && shown.Bitmap != null)
                shown.Bitmap.Recycle();
        }

        /// <summary>
        /// JPEG bytes of the bitmap, scaled down so its longer side is at most maxSize; null
        /// without a bitmap.
        /// </summary>
        public static byte[] scaleDown(Bitmap bitmap, float maxSize, int quality, bool filter)
        {
            if (bitmap == null)
                return null;
            float ratio = Math.Min(maxSize / bitmap.Width, maxSize / bitmap.Height);
            if (ratio < 1)
                bitmap = Bitmap.CreateScaledBitmap(bitmap, (int)Math.Round(ratio * bitmap.Width), (int)Math.Round(ratio * bitmap.Height), filter);
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
                return stream.ToArray();
            }
        }
    }
}
