/*
 * Android semicircle meter view that supplies a BMIMeterViewModel, built on the inherited core
 * with both flags true, to its base class.
 */
using Android.Content;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.BMIMeterView")]
    public class BMIMeterView : SemicircleMeterViewBase
    {
        protected override SemicircleMeterViewModel Model => new BMIMeterViewModel(core, true, true);

        public BMIMeterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
