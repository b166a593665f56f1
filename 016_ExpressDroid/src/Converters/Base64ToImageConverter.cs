/*
 * Binding converter that turns a base64-encoded string into an image drawable: the text is decoded
 * to bytes, then the bytes to a bitmap.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class Base64ToImageConverter : MvxValueConverter<string, Drawable>
    {
        protected override Drawable Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            var bytes = Base64.Decode(value, Base64Flags.Default);
            // BitmapFactory returns null when the bytes are not a decodable image, so the drawable
            // then holds no bitmap.
            return new BitmapDrawable(BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
        }
    }
}
