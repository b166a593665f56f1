/*
 * Humanoid water-level view whose model is a BGHumanoidWaterLevelViewModel built from the
 * inherited core; its write-only Owner goes only to that model.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

using galratro.domain;
using galratro.application;

namespace galratro.droid
{
    [Register("galratro.droid.BGHumanoidWaterLevelView")]
    public class BGHumanoidWaterLevelView : HumanoidWaterLevelViewBase
    {
        /// <summary>
        /// The expression body builds a new model on every read.
        /// </summary>
        protected override HumanoidWaterLevelViewModel Model => new BGHumanoidWaterLevelViewModel(core);

        public User Owner
        {
            set => ((BGHumanoidWaterLevelViewModel)model).Owner = value;
        }

        public BGHumanoidWaterLevelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }
    }
}
