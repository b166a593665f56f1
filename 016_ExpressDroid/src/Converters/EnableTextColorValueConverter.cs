/*
 * Picks a text colour from the app resources by enabled state: false gives the disabled colour and
 * true the enabled one. GetColor yields a packed ARGB int, which FromArgb turns into the
 * System.Drawing.Color that MvxTextViewTextColorTargetBinding accepts.
 */
using System;
using System.Globalization;
using Android.App;
using MvvmCross.Converters;
using Express.Droid;

namespace Express.Droid.Converters
{
	internal class EnableTextColorValueConverter : MvxValueConverter<bool, System.Drawing.Color>
	{
		protected override System.Drawing.Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
		{
			return !value ? System.Drawing.Color.FromArgb(Application.Context.GetColor(Resource.Color.disable_text_color)) :
				System.Drawing.Color.FromArgb(Application.Context.GetColor(Resource.Color.enabled_text_color));
		}
	}
}
