/*
 * Base for full-circle meter views: it takes the app core singleton and the subclass's Model
 * getter result during construction, forwards Value to that model, and on each OnDraw has the
 * model draw through a new AndroidCanvasHelper.
 */
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Android.Content;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public abstract class CircleMeterViewBase : RelativeLayout
    {
        protected AppCore core;
        protected CircleMeterViewModel model;
        protected abstract CircleMeterViewModel Model { get; }

        public MeasureValue Value { set { model.Value = value; } }

        public CircleMeterViewBase(Context context) : base(context) { Initialize(); }

        public CircleMeterViewBase(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }

        public CircleMeterViewBase(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }

        void Initialize()
        {
            core = ApplicationCore.instance;
            model = Model;
            // Turns on OnDraw, which a RelativeLayout skips by default.
            SetWillNotDraw(false);
        }

        protected override void OnDraw(Canvas canvas)
        {
            model.draw(new AndroidCanvasHelper(canvas));
        }
    }
}
