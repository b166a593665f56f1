/*
 * Binding converter that picks a text colour from a status: Connected gives bright blue and
 * Disconnected gives dark pink. The colours come from static ColorHelper fields, so changing those
 * changes every view bound through this converter.
 */
using System;
using System.Globalization;
using Android.Graphics;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.CrossCore.Converters;

namespace Zenvafen.Ralvolor.Droid.Converters
{
    public class RalvolorStatusToColorValueConverter : MvxValueConverter<RalvolorStatus, Color>
    {
        protected override Color Convert(RalvolorStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case RalvolorStatus.Connected:
                    return ColorHelper.BrightBlueFontColor;

                case RalvolorStatus.Disconnected:
                    return ColorHelper.DarkPinkFontColor;

                // Every status other than Connected and Disconnected, including any value added later, falls back
                // to grey.
                default:
                    return ColorHelper.GreyFontColor;
            }
        }
    }
}
