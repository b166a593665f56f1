/*
 * Blood-sugar history screen: it gives the generic history activity the fragment types for its
 * daily, weekly, seasonal and annual views, and the view model that feeds them.
 */
using System;
using Android.App;
using Android.Content.PM;
using galratro.application;
using galratro.domain;
using Newtonsoft.Json;
using Android.OS;

namespace galratro.droid
{
	[Activity(Label = "Blood Sugar")]
	public class BloodSugarHistoryActivity : MeasureValueHistoryActivity<BloodSugar>
	{
		protected override Type DailyFragment()
		{
			return typeof(BloodSugarDailyFragment);
		}

		protected override Type SeasonFragment()
		{
			return typeof(BloodSugarSeasonFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(BloodSugarWeeklyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(BloodSugarAnnualFragment);
		}

		/// <summary>
		/// The returned model must be a MeasureValueHistoryViewModel&lt;BloodSugar&gt;, matching
		/// the base activity's type argument.
		/// </summary>
		protected override MeasureValueHistoryViewModel<BloodSugar> NewHistoryViewModel(AppCore core)
		{
			return new BGHistoryViewModel(core);
		}
	}
}
