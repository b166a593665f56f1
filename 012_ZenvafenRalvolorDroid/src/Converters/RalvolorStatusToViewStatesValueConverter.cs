using System;
using System.Globalization;
using Android.Views;
using Zenvafen.Ralvolor.Core.DataModel;
using Cirrious.CrossCore.Converters;

namespace Zenvafen.Ralvolor.Droid.Converters
{
    public class RalvolorStatusToViewStatesValueConverter : MvxValueConverter<RalvolorStatus, ViewStates>
    {
        protected override ViewStates Convert(RalvolorStatus value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a known Connected or Disconnected status is shown; every other status hides the view.
            if (value == RalvolorStatus.Connected
                || value == RalvolorStatus.Disconnected)
                return ViewStates.Visible;

            return ViewStates.Gone;
        }
    }
}
