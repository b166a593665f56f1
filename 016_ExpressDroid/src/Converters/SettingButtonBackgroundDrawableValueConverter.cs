/*
 * Maps a profile setting button type to its background drawable, loaded from the application
 * context each time the binding updates.
 */
using Android.App;
using Android.Graphics.Drawables;
using Express.ViewModels.Profile;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class SettingButtonBackgroundDrawableValueConverter : MvxValueConverter<ProfileSettingButtonViewModel.ButtonType, Drawable>
    {
        protected override Drawable Convert(ProfileSettingButtonViewModel.ButtonType value, Type targetType, object parameter, CultureInfo culture)
        {
            // DefaultGray uses the top button background and RemoveRed the bottom one; any other
            // type falls back to the same background as DefaultGray, so the switch yields a
            // drawable for every value.
            switch (value)
            {
                case ProfileSettingButtonViewModel.ButtonType.DefaultGray:
                    return Application.Context.GetDrawable(Resource.Drawable.profile_top_button_background);
                case ProfileSettingButtonViewModel.ButtonType.RemoveRed:
                    return Application.Context.GetDrawable(Resource.Drawable.profile_bottom_button_background);
                default:
                    return Application.Context.GetDrawable(Resource.Drawable.profile_top_button_background);
            }
        }
    }
}
