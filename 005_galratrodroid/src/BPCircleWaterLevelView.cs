/*
 * Circle water-level view that only supplies a BPCircleWaterLevelViewModel built from the
 * inherited core.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

using galratro.application;

namespace galratro.droid
{
    [Register("galratro.droid.BPCircleWaterLevelView")]
    public class BPCircleWaterLevelView : CircleWaterLevelViewBase
    {
        protected override CircleWaterLevelViewModel Model => new BPCircleWaterLevelViewModel(core);

        /// <summary>
        /// Android uses this constructor when inflating the view from layout XML.
        /// </summary>
        public BPCircleWaterLevelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

    }
}
