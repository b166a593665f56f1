using Android.Graphics;
using Zenvafen.Ralvolor.Core.Enum;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Zenvafen.Ralvolor.Droid.Converters
{
    public class BatteryColorToColorValueConverter : MvxValueConverter<BatteryColor, Color>
    {
        /// <summary>
        /// Only Red (low) maps to the warning colour; every other value uses white.
        /// </summary>
        protected override Color Convert(BatteryColor value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == BatteryColor.Red)            
                return ColorHelper.LowBatteryColor;

            return ColorHelper.WhiteFontColor;
        }
    }
}
