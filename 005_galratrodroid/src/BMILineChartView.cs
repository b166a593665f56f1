/*
 * A chart view whose Model yields a fresh BMILineChartViewModel over core on each read; it has no
 * owner setter.
 */
using Android.Content;
using Android.Util;

using galratro.application;

namespace galratro.droid
{
	public class BMILineChartView : ChartViewBase
	{
		protected override ChartViewModelBase Model
		{
			get
			{
				return new BMILineChartViewModel(core);
			}
		}

		public BMILineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
