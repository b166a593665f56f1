/*
 * Picks the timeline dot background from the dot color. TimeCardGray gives timeline_background.
 * TimeCardPurple, and any color that matches neither check, gives timeline_background_purple.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics.Drawables;
using Express.Configuration;
using Express.Droid;
using MvvmCross.Converters;
using Splat;

namespace Express.Droid.Converters
{
    public class TimelineDotColorToDrawableValueConverter : MvxValueConverter<SplatColor, Drawable>
    {
        protected override Drawable Convert(SplatColor color, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Purple is the starting choice, so a color that fails both SplatColor.Equals checks
            // keeps it.
            var drawable =
                global::Android.App.Application.Context.GetDrawable(Resource.Drawable.timeline_background_purple);
            if (color.Equals(ExpressColor.TimeCardPurple()))
            {
                drawable =
                    global::Android.App.Application.Context.GetDrawable(Resource.Drawable.timeline_background_purple);
            }

            // Gray is checked last, so a gray match replaces the purple set above.
            if (color.Equals(ExpressColor.TimeCardGray()))
            {
                drawable = global::Android.App.Application.Context.GetDrawable(Resource.Drawable.timeline_background);
            }

            return drawable;
        }
    }
}
