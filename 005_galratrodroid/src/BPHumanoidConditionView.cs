/*
 * Supplies a humanoid condition view whose model is a BPHumanoidConditionViewModel built from the
 * base class's core.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.BPHumanoidConditionView")]
    public class BPHumanoidConditionView : HumanoidConditionViewBase
    {
        protected override HumanoidConditionViewModel Model
        {
            get
            {
                // Each read of Model creates a new view model, so state set on one instance is not
                // kept between reads.
                return new BPHumanoidConditionViewModel(this.core);
            }
        }

        public BPHumanoidConditionView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
