/*
 * Bitmap utilities: one copies a view's current rendering into a new bitmap, and the other blurs a
 * bitmap in place using RenderScript's intrinsic Gaussian blur.
 */
using Android.Content;
using Android.Graphics;
using Android.Renderscripts;
using Android.Views;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    class ImageHelper
    {
        /// <summary>
        /// Blurs originalBitmap in place and returns that same instance. The bitmap must be mutable
        /// and store four 8-bit channels to match the U8_4 element. The radius must lie in the blur
        /// script's accepted range, above 0 and up to 25.
        /// </summary>
        public static Bitmap MakeBlurImage(Context context, Bitmap originalBitmap, int radius)
        {
            RenderScript rs = RenderScript.Create(context);
            Allocation input = Allocation.CreateFromBitmap(
                rs,
                originalBitmap,
                Allocation.MipmapControl.MipmapFull,
                AllocationUsage.Script);
            Allocation output = Allocation.CreateTyped(rs, input.Type);
            ScriptIntrinsicBlur script = ScriptIntrinsicBlur.Create(rs, Element.U8_4(rs));

            script.SetInput(input);
            script.SetRadius(radius);
            script.ForEach(output);

            // The result is copied back over the source bitmap before any allocation is destroyed,
            // because the copy needs the output allocation to still exist.
            output.CopyTo(originalBitmap);
            script.Destroy();
            input.Destroy();
            output.Destroy();
            rs.Destroy();

            return originalBitmap;
        }

        /// <summary>
        /// Returns an immutable ARGB_8888 copy of the view's drawing cache, or null if the view
        /// produced no cache. Because the copy is taken first, destroying the cache afterwards
        /// leaves the returned bitmap valid.
        /// </summary>
        public static Bitmap GetBitmapFromView(View view)
        {
            view.Invalidate();
            view.BuildDrawingCache();

            if (view.GetDrawingCache(false) != null)
            {
                Bitmap snapshot = view.GetDrawingCache(false).Copy(Bitmap.Config.Argb8888, false);
                view.DestroyDrawingCache();
                return snapshot;
            }
            else
                return null;
        }
    }
}
