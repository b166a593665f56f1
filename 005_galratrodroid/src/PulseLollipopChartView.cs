/*
 * A chart view whose Model yields a new PulseLollipopChartViewModel over core on each read, with
 * no owner setter.
 */
using Android.Content;
using Android.Util;

using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Registers the Java-visible class name that layout XML uses to refer to this view.
	/// </summary>
	[Android.Runtime.RegisterAttribute("galratro.droid.PulseLollipopChartView")]
	public class PulseLollipopChartView : ChartViewBase
	{
		protected override ChartViewModelBase Model
		{
			get
			{
				return new PulseLollipopChartViewModel(core);
			}
		}

		public PulseLollipopChartView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
