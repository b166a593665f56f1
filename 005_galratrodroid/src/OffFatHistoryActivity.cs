/*
 * Wires the OffFat measure into the generic history screen by naming the fragment type for each of
 * the four periods.
 */
namespace galratro.droid
{
	using System;
	using Android.App;
	using Android.Widget;

	using galratro.application;
	using galratro.domain;

	[Activity(Label = "OffFatHistoryActivity")]
	public class OffFatHistoryActivity : MeasureValueHistoryActivity<OffFat>
	{
		protected override Type DailyFragment()
		{
			return typeof(OffFatDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(OffFatWeeklyFragment);
		}

		protected override Type MonthlyFragment()
		{
			return typeof(OffFatMonthlyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(OffFatAnnualFragment);
		}

		/// <summary>
		/// Creates the OffFat view model from the given AppCore, returned as the generic base type.
		/// </summary>
		protected override MeasureValueHistoryViewModel<OffFat> NewHistoryViewModel(AppCore core)
		{
			return new OffFatHistoryViewModel(core);
		}
	}
}
