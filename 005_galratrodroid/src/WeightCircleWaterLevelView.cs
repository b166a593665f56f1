/*
 * Android view that plugs a weight-specific view model into the shared circle water-level view,
 * and hands the owning user to both the base view and that model.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Register("galratro.droid.WeightCircleWaterLevelView")]
    public class WeightCircleWaterLevelView : CircleWaterLevelViewBase
    {
        public override User Owner
        {
            set
            {
                base.Owner = value;
                ((WeightCircleWaterLevelViewModel)this.model).Owner = value;
            }
        }

        protected override CircleWaterLevelViewModel Model
        {   
            get
            {
                // Builds a new view model, bound to core, on every read.
                return new WeightCircleWaterLevelViewModel(core);
            }
        }

        public WeightCircleWaterLevelView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) {}
    }
}
