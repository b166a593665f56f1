/*
 * Semicircle meter view that supplies an OffFatMeterViewModel over the inherited core with both
 * flags false, where the BMI meter passes true for both.
 */
using Android.Content;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.OffFatMeterView")]
    public class OffFatMeterView : SemicircleMeterViewBase
    {
        protected override SemicircleMeterViewModel Model => new OffFatMeterViewModel(core, false, false);

        public OffFatMeterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
