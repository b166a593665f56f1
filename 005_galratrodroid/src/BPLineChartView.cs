/*
 * Chart view that only supplies a BPLineChartViewModel over the inherited core; its constructor
 * has the signature Android uses when inflating views from XML.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using galratro.application;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.BPLineChartView")]
    public class BPLineChartView : ChartViewBase
    {
        protected override ChartViewModelBase Model => new BPLineChartViewModel(core);

        public BPLineChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
