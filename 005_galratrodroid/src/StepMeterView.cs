/*
 * Full-circle meter view backed by a StepMeterViewModel; its write-only Owner setter passes the
 * user straight to that model.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.StepMeterView")]
    public class StepMeterView : CircleMeterViewBase
    {
        /// <summary>
        /// Expression-bodied, so each read of Model builds a new StepMeterViewModel rather than
        /// returning a cached one.
        /// </summary>
        protected override CircleMeterViewModel Model => new StepMeterViewModel(core);

        public User Owner
        {
            set { ((StepMeterViewModel)this.model).Owner = value; }
        }

        public StepMeterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
