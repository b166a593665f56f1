/*
 * Binds muscle ratio data to the generic history screen: each override names the fragment type for
 * one period view.
 */
namespace galratro.droid
{
	using System;
	using Android.App;
	using Android.Widget;

	using galratro.application;
	using galratro.domain;

	[Activity(Label = "MuscleRatioHistoryActivity")]
	public class MuscleRatioHistoryActivity : MeasureValueHistoryActivity<MuscleRatio>
	{
		protected override Type DailyFragment()
		{
			return typeof(MuscleRatioDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(MuscleRatioWeeklyFragment);
		}

		protected override Type MonthlyFragment()
		{
			return typeof(MuscleRatioMonthlyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(MuscleRatioAnnualFragment);
		}

		/// <summary>
		/// Returns the muscle-ratio view model built from the given AppCore, exposed as the generic
		/// base type the base activity expects.
		/// </summary>
		protected override MeasureValueHistoryViewModel<MuscleRatio> NewHistoryViewModel(AppCore core)
		{
			return new MuscleRatioHistoryViewModel(core);
		}
	}
}
