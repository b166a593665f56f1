/*
 * Body-fat history screen: it gives the generic measure-value history activity its annual, daily,
 * monthly and weekly fragment types and a body-fat history view model built on the app core.
 */
using System;
using Android.App;
using galratro.droid;
using galratro.domain;
using galratro.application;

namespace galratro.droid
{
	[Activity(Label = "BodyFatHistoryActivity")]			
	public class BodyFatHistoryActivity : MeasureValueHistoryActivity<BodyFat>
	{
		protected override Type AnnualFragment(){ return typeof(BodyFatAnnualFragment); }

		protected override Type DailyFragment(){ return typeof (BodyFatDailyFragment); }

		/// <summary>
		/// The monthly slot is filled by the season fragment type.
		/// </summary>
		protected override Type MonthlyFragment(){ return typeof (BodyFatSeasonFragment); }

		protected override Type WeeklyFragment(){ return typeof (BodyFatWeeklyFragment); }

		protected override MeasureValueHistoryViewModel<BodyFat> NewHistoryViewModel(AppCore core)
		{ return new BodyFatHistoryViewModel (core); }
	}
}
