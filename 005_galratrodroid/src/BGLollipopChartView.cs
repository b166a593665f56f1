/*
 * A chart view that supplies a BGLollipopChartViewModel built on core and forwards an Owner user
 * into it.
 */
using Android.Content;
using Android.Util;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Android.Runtime.RegisterAttribute("galratro.droid.BGLollipopChartView")]
	public class BGLollipopChartView : ChartViewBase
	{
		protected override ChartViewModelBase Model
		{
			get
			{
				return new BGLollipopChartViewModel(core);
			}
		}

		public User Owner
		{
			// The cast throws InvalidCastException if model holds any other type.
			set {
				((BGLollipopChartViewModel)model).Owner = value;
			}
		}

		public BGLollipopChartView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
