/*
 * Binds a ChartViewBase to a BMRLineChartViewModel; choosing that model is all this subclass adds.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using galratro.application;

namespace galratro.droid
{    
    public class BMRLineChartView : ChartViewBase
    {
        protected override ChartViewModelBase Model
        {
            get
            {
                // Each read of Model builds a fresh view model from core, so nothing is cached
                // here.
                return new BMRLineChartViewModel(core);
            }
        }

        public BMRLineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
