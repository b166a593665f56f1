/*
 * Caches screen metrics in static properties for dp-to-pixel conversion and layout choices.
 * InitStaticVariable must run first: it reads the density and the system bar heights, calls
 * RefreshStaticVariable for the display size, and then decides whether the device is a tablet.
 * RefreshStaticVariable can be called again later, and it updates only Width, Height and
 * IsPortrait. Until initialisation Density is 0, so every ToPixel call returns 0.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class ResolutionHelper
    {
        private const int DeviceSizeThreshold = 600;

        /// <summary>
        /// Get device width
        /// </summary>
        public static int Width { get; private set; }

        /// <summary>
        /// Get device height
        /// </summary>
        public static int Height { get; private set; }

        /// <summary>
        /// Get navigation height
        /// </summary>
        public static int NavigationHeight { get; private set; }

        /// <summary>
        /// Get status height
        /// </summary>
        public static int StatusHeight { get; private set; }

        /// <summary>
        /// Is tablet device
        /// </summary>
        public static bool IsTablet { get; private set; }

        /// <summary>
        /// Get ratio between pixel and dp
        /// </summary>
        public static float Density { get; private set; }

        /// <summary>
        /// Get allow portrait
        /// </summary>
        public static bool IsPortrait { get; private set; }

        public static void InitStaticVariable(Activity activity)
        {
            Density = activity.Resources.DisplayMetrics.Density;

            // The platform bar dimensions are looked up by name. An identifier of 0 means the
            // resource does not exist, and the matching height stays 0.
            var statusHeight = activity.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            var navigationHeight = activity.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");

            NavigationHeight = navigationHeight > 0 ? activity.Resources.GetDimensionPixelSize(navigationHeight) : 0;
            StatusHeight = statusHeight > 0 ? activity.Resources.GetDimensionPixelSize(statusHeight) : 0;

            RefreshStaticVariable(activity);

            // The shorter display side is compared with 600 dp converted to pixels. Example: a
            // 1080 by 1920 portrait display at density 2 gives 1080, which is below 1200, so
            // IsTablet is false.
            var sizeInDp = Width < Height ? Width : Height;
            if (activity.Resources.Configuration.Orientation == Orientation.Landscape)
            {
                // Add navigation height in case of wrong resolution
                sizeInDp += NavigationHeight;
            }
            IsTablet = sizeInDp >= ToPixel(DeviceSizeThreshold);
        }

        public static void RefreshStaticVariable(Activity activity)
        {
            var display = activity.WindowManager.DefaultDisplay;

            Point point = new Point();
            display.GetSize(point);

            Width = point.X;
            Height = point.Y;
            IsPortrait = Height > Width;
        }

        public static int ToPixel(float dp)
        {
            // Adding 0.5 before truncating rounds positive values to the nearest pixel: 3 dp at
            // density 1.5 gives (int)(5.0), which is 5.
            return (int)(dp * Density + 0.5);
        }

        public static float ToPixelFloat(float dp)
        {
            // The same 0.5 offset is added but the value stays a float, so the result is dp times
            // Density plus exactly 0.5, not a rounded value.
            return (float)(dp * Density + 0.5);
        }

        public static int ToDp(int pixel)
        {
            // Reverses ToPixel by subtracting 0.5 and then rounding halves to even. Example: 30 px
            // at density 2 gives 14.75, which rounds to 15.
            return (int)Math.Round((pixel - 0.5) / Density);
        }
    }
}
