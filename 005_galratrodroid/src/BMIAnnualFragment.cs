using Android.OS;
using Android.Views;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// The BMI card over a year: the monthly card's views and handlers, with the shared history
	/// model moved to this year.
	/// </summary>
	public class BMIAnnualFragment : BMIMonthlyFragment
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = base.OnCreateView(inflater, container, savedInstanceState);
			var model = (Activity as IHistoryViewModelProvider)?.model as BMIHistoryViewModel;
			if (model != null)
			{
				model.DurationType = Duration.Year;
				model.thisYear();
				view.FindViewById<BMILineChartView>(Resource.Id.BMILineChartView).Duration = model.DurationType;
			}
			return view;
		}
	}
}
