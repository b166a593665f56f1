/*
 * Android view that supplies a weight-specific view model to the shared humanoid gradient view and
 * exposes that model's owning user as a read-write property.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Register("galratro.droid.WeightHumanoidGradientView")]
    public class WeightHumanoidGradientView : HumanoidGradientViewBase
    {
        protected override WeightHumanoidGradientViewModel Model
        {   
            get
            {
                // Creates a new instance, bound to core, each time it is read.
                return new WeightHumanoidGradientViewModel(core);
            }
        }
        /// <summary>
        /// Reads and writes go straight through to model, so the view keeps no owner of its own.
        /// </summary>
        public User Owner
        {
            get
            {
                return model.Owner;
            }
            set
            {
                model.Owner = value;
            }
        }

        public WeightHumanoidGradientView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}
