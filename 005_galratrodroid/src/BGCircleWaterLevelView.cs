/*
 * Circle water-level view that supplies a BGCircleWaterLevelViewModel built from the inherited
 * core and passes each new owner to both the base view and that model.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Register("galratro.droid.BGCircleWaterLevelView")]
    public class BGCircleWaterLevelView : CircleWaterLevelViewBase
    {
        public override User Owner
        {
            set
            {
                base.Owner = value;
                ((BGCircleWaterLevelViewModel)model).Owner = value;
            }
        }

        protected override CircleWaterLevelViewModel Model => new BGCircleWaterLevelViewModel(core);

        public BGCircleWaterLevelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

    }
}
