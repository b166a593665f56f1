using Android.Graphics;
using Splat;
using static Android.Graphics.Color;

namespace Express.Droid.Helpers
{
    public static class Converters
    {
        public static Color ToColor(this SplatColor color)
        {
            return Argb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Division by density rounds down; 100px at density 2.625 gives 38dp.
        /// </summary>
        public static int PixelsToDp(this int pixels, Android.Content.Context context)
        {
            return (int)(pixels / context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// DpToPixel truncates too; 10dp at density 2.625 gives 26px.
        /// </summary>
        public static int DpToPixel(this int dp, Android.Content.Context context)
        {
            /* 1 dp = 1 pixel on a 160 dpi device
             * convert from dp to pixels (px = dps * (dpi / 160)
             * or let — use the MetricsDisplay API to get the
             * device dots per inch and manually convert dp to pixels.
             * */
            int px = (int)Android.Util.TypedValue.ApplyDimension(
                Android.Util.ComplexUnitType.Dip,
                dp,
                context.Resources.DisplayMetrics);
            return px;
        }
    }
}
