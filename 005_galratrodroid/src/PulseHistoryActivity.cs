/*
 * Plugs pulse data into the generic history activity by naming the fragment type for the daily,
 * weekly, season and annual pages and by creating the view model.
 */
using System;
using System.Diagnostics;

using Android.App;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Support.V4.App;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Widget;

using Android.Support.V7.App;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	[Activity(Label = "PulseHistoryActivity")]
	public class PulseHistoryActivity : MeasureValueHistoryActivity<Pulse>
	{
		protected override Type DailyFragment()
		{
			return typeof(PulseDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(PulseWeeklyFragment);
		}

		protected override Type SeasonFragment()
		{
			return typeof(PulseSeasonFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(PulseAnnualFragment);
		}

		/// <summary>
		/// PulseAnnualFragment's 'as PulseHistoryViewModel' cast only yields a model for this type
		/// or a subclass, so the returned type must keep matching that cast.
		/// </summary>
		protected override MeasureValueHistoryViewModel<Pulse> NewHistoryViewModel(AppCore core)
		{
			return new PulseHistoryViewModel(core);
		}
	}
}
