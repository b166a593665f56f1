/*
 * Registers the BMI history screen, which supplies the BMI fragment types for the daily, weekly,
 * monthly and annual views and creates its BMIHistoryViewModel from the given AppCore.
 */
using System;
using Android.App;
using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	[Activity(Label = "BMIHistoryActivity")]
	public class BMIHistoryActivity : MeasureValueHistoryActivity<BMI>
	{
		protected override Type DailyFragment()
		{
			return typeof(BMIDailyFragment);
		}

		protected override Type WeeklyFragment()
		{
			return typeof(BMIWeeklyFragment);
		}

		protected override Type MonthlyFragment()
		{
			return typeof(BMIMonthlyFragment);
		}

		protected override Type AnnualFragment()
		{
			return typeof(BMIAnnualFragment);
		}

		override protected MeasureValueHistoryViewModel<BMI> NewHistoryViewModel(AppCore core)
		{
			return new BMIHistoryViewModel(core);
		}
	}
}
