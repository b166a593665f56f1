/*
 * Shows the job action only when there is one: JobResponseActionType.None maps to Gone and every
 * other action type maps to Visible.
 */
using Android.Views;
using Express.ViewModels.Search;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
	public class JobPurpleActionVisibilityConverter : MvxValueConverter<JobResponseActionType, ViewStates>
	{
		protected override ViewStates Convert(JobResponseActionType value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == JobResponseActionType.None ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
