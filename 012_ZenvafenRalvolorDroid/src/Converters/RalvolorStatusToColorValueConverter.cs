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
                case RalvolorStatus.Up:
                    return ColorHelper.BrightBlueFontColor;

                case RalvolorStatus.Down:
                    return ColorHelper.DarkPinkFontColor;

                // Every status other than Up and Down, including any value added later, falls back
                // to grey.
                default:
                    return ColorHelper.GreyFontColor;
            }
        }
    }
}
