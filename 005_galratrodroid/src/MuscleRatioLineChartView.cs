/*
 * Binds a ChartViewBase to a MuscleRatioLineChartViewModel, so the base chart gets the muscle
 * ratio model.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using galratro.application;

namespace galratro.droid
{    
    public class MuscleRatioLineChartView : ChartViewBase
    {
        protected override ChartViewModelBase Model
        {
            get
            {
                // No caching: every get constructs a new view model over the same core.
                return new MuscleRatioLineChartViewModel(core);
            }
        }

        public MuscleRatioLineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
