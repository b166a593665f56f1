/*
 * Step history screen: supplies the base history activity with the step fragment types for its
 * daily, weekly, monthly and annual views, and a StepHistoryViewModel built on the given core.
 */
using System;

namespace galratro.droid
{
	using Android.App;
	using galratro.domain;

	[Activity(Label = "StepHistoryActivity")]
	public class StepHistoryActivity : MeasureValueHistoryActivity<Step>
	{
		protected override Type DailyFragment()
		{
			return typeof(StepDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(StepWeeklyFragment);
		}

		protected override Type MonthlyFragment()
		{
			return typeof(StepMonthlyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(StepAnnualFragment);
		}

		protected override galratro.application.MeasureValueHistoryViewModel<Step> NewHistoryViewModel(galratro.application.AppCore core)
		{ 
			return new galratro.application.StepHistoryViewModel(core);
		}
	}
}
