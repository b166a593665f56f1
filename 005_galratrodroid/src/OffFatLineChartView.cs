/*
 * Binds a ChartViewBase to an OffFatLineChartViewModel, otherwise matching the other chart views
 * here.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using galratro.application;

namespace galratro.droid
{   
    public class OffFatLineChartView : ChartViewBase
    {
        protected override ChartViewModelBase Model
        {
            get
            {
                return new OffFatLineChartViewModel(core);
            }
        }

        /// <summary>
        /// Android uses this (Context, IAttributeSet) constructor when inflating the view from
        /// layout XML; both go straight to the base.
        /// </summary>
        public OffFatLineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
