/*
 * Android chart view for body-fat data, which supplies its own view model to the chart base and
 * passes the owning user on to it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Register("galratro.droid.BodyFatLineChartView")]
    public class BodyFatLineChartView : ChartViewBase
    {
        /// <summary>
        /// Each read creates a new view model from core.
        /// </summary>
        protected override ChartViewModelBase Model { get { return new BodyFatLineChartVieoModel(core); } }

        public User Owner { set { (model as BodyFatLineChartVieoModel).Owner = value; } }

        /// <summary>
        /// Layout inflation calls this constructor with the XML attributes.
        /// </summary>
        public BodyFatLineChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
