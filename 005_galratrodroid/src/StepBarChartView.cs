/*
 * A chart view that supplies a StepBarChartViewModel built on core and forwards an Owner user into
 * the model.
 */
using Android.Content;
using Android.Util;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Android.Runtime.RegisterAttribute("galratro.droid.StepBarChartView")]
	public class StepBarChartView : ChartViewBase
	{
		protected override ChartViewModelBase Model
		{
			get
			{
				return new StepBarChartViewModel(core);
			}
		}

		public User Owner
		{
			set {
				((StepBarChartViewModel)model).Owner = value;
			}
		}

		/// <summary>
		/// Android calls this (Context, IAttributeSet) constructor when it inflates the view from
		/// layout XML.
		/// </summary>
		public StepBarChartView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
