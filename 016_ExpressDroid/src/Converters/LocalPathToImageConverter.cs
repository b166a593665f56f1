/*
 * Loads a drawable from a local file path and falls back to a default given to the constructor.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
using Express.Extensions;
using MvvmCross.Converters;

namespace Express.Droid.Converters
{
    public class LocalPathToImageConverter : MvxValueConverter<string, Drawable>
    {
        private Drawable _defaultValue;

        public LocalPathToImageConverter(Drawable defaultValue = null) => _defaultValue = defaultValue;

        protected override Drawable Convert(string value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value.IsNullOrEmpty())
                return _defaultValue;
            // CreateFromPath gives null for a file it cannot read or decode, which also falls
            // back; the default may itself be null.
            return Drawable.CreateFromPath(value) ?? _defaultValue;
        }
    }
}
