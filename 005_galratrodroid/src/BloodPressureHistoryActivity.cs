/*
 * Serves the blood pressure history screen: the generic measure-history base class calls these
 * overrides to get the fragment types for the daily, weekly, season and annual views, and a
 * BPHistoryViewModel built on the shared AppCore.
 */
using System;
using Android.App;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "Blood Pressure")]
	public class BloodPressureHistoryActivity : MeasureValueHistoryActivity<BloodPressure>
	{

		protected override Type DailyFragment()
		{
			return typeof(BloodPressureDailyFragment);
		}

		protected override Type SeasonFragment()
		{
			return typeof(BloodPressureSeasonFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(BloodPressureWeeklyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(BloodPressureAnnualFragment);
		}

		protected override MeasureValueHistoryViewModel<BloodPressure> NewHistoryViewModel(AppCore core)
		{
			return new BPHistoryViewModel(core);
		}

	}
}
