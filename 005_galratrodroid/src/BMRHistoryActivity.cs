/*
 * Plugs the BMR measure into the generic history screen by naming its daily, weekly, monthly and
 * annual fragment types.
 */
namespace galratro.droid
{
	using System;
	using Android.App;
	using Android.Widget;

	using galratro.application;
	using galratro.domain;

	[Activity(Label = "BMRHistoryActivity")]
	public class BMRHistoryActivity : MeasureValueHistoryActivity<BMR>
	{
		protected override Type DailyFragment()
		{
			return typeof(BMRDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(BMRWeeklyFragment);
		}

		protected override Type MonthlyFragment()
		{
			return typeof(BMRMonthlyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(BMRAnnualFragment);
		}

		/// <summary>
		/// Supplies the BMR-specific view model built from the given AppCore, typed as the generic
		/// base.
		/// </summary>
		protected override MeasureValueHistoryViewModel<BMR> NewHistoryViewModel(AppCore core)
		{
			return new BMRHistoryViewModel(core);
		}
	}
}
