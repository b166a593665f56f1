/*
 * Computes the splash screen circle's top margin by scaling a margin measured on a reference
 * picture to the real screen size.
 */
using System;

namespace Express.Droid.Helpers
{
    public static class SplashScreenParams
    {
        public const float PictureWidthStandardScreen = 1080;
        public const float PictureHeightStandardScreen = 1920;
        public const float PictureHeightLongScreen = 2337;
        public const float CircleTopMargin = 460;
        /// <summary>
        /// 16:9 expressed as height over width.
        /// </summary>
        public const float StandardAspectRatio = 1.7777778f;

        public static int CalculateTopMarginInPixels(int screenHeight, int screenWidth)
        {
            var aspectRatio = (float)screenHeight / screenWidth;

            // Screens at least as tall as 16:9 use the taller reference picture.
            var picutreHeight = aspectRatio >= StandardAspectRatio
                               ? PictureHeightLongScreen
                               : PictureHeightStandardScreen;
            // Equals 460 × (H / pictureHeight)² × (1080 / W). For example, 1080×1800 is below
            // 16:9, so 460 × (1800/1920)² gives 404.296875, rounded to 404.
            return Convert.ToInt32(Math.Pow(screenHeight, 2) * CircleTopMargin * PictureWidthStandardScreen / (Math.Pow(picutreHeight, 2) * screenWidth));
        }
    }
}
