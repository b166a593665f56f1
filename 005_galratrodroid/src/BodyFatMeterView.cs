/*
 * Semicircle meter view backed by a BodyFatMeterViewModel, with a write-only Owner property that
 * forwards the user to that model.
 */
using Android.Content;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.BodyFatMeterView")]
    public class BodyFatMeterView : SemicircleMeterViewBase
    {
        protected override SemicircleMeterViewModel Model => new BodyFatMeterViewModel(core);

        public User Owner
        {
            // The cast throws unless the stored model is a BodyFatMeterViewModel.
            set { ((BodyFatMeterViewModel)this.model).Owner = value; }
        }

        public BodyFatMeterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
