/*
 * An Android chart view whose Model supplies a BGLineChartViewModel built on core, and whose
 * write-only Owner pushes a user into that model.
 */
using Android.Content;
using Android.Util;

using galratro.application;
using galratro.domain; 

namespace galratro.droid
{
	[Android.Runtime.RegisterAttribute("galratro.droid.BGLineChartView")]
	public class BGLineChartView : ChartViewBase
	{
		protected override ChartViewModelBase Model
		{
			get
			{
				// Builds a new view model on every read rather than caching one.
				return new BGLineChartViewModel(core);
			}
		}

		public User Owner
		{
			set {
				((BGLineChartViewModel)model).Owner = value;
			}
		}

		public BGLineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
