/*
 * Defines the app's named colours as Splat colours built from red, green and blue components. Each
 * method builds the colour when it is called, so callers cannot change a shared instance.
 */
using Splat;

namespace Express.Configuration
{
    /// <summary>
    /// Colours of the app's statuses and texts.
    /// </summary>
    public static class ExpressColor
    {
        /// <summary>
        /// FromArgb with three components gives a fully opaque colour; 76, 175, 80 is alpha 255
        /// with those red, green and blue values.
        /// </summary>
        public static SplatColor TimeCardGreen() => SplatColor.FromArgb(76, 175, 80);
        public static SplatColor TimeCardGray() => SplatColor.FromArgb(158, 158, 158);
        public static SplatColor TimeCardPurple() => SplatColor.FromArgb(103, 58, 183);
        public static SplatColor StatusGreen() => SplatColor.FromArgb(46, 125, 50);
        public static SplatColor StatusGrey() => SplatColor.FromArgb(117, 117, 117);
        public static SplatColor StatusRed() => SplatColor.FromArgb(198, 40, 40);
        public static SplatColor DefaultRed() => SplatColor.FromArgb(218, 41, 28);
        public static SplatColor DefaultTextColor() => SplatColor.FromArgb(33, 33, 33);
        public static SplatColor BlueGrey() => SplatColor.FromArgb(96, 125, 139);
        public static SplatColor BottomViewGreen() => SplatColor.FromArgb(56, 142, 60);
    }
}
