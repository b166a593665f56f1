/*
 * A Button that drops to half opacity when a touch goes down and returns to full opacity when the
 * touch is released or cancelled. The event is always passed on to the base Button afterwards, so
 * normal click handling still runs.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class AlphaButton : Button
    {
        public AlphaButton(Context context) : base(context)
        {
        }

        public AlphaButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // A button that is not clickable or is disabled skips the alpha change, so it shows no
            // press feedback.
            if (Clickable && Enabled)
            {
                if (e.Action == MotionEventActions.Down)
                {
                    Alpha = 0.5f;
                }
                else if (e.Action == MotionEventActions.Up
                    || e.Action == MotionEventActions.Cancel)
                {
                    Alpha = 1f;
                }
            }

            return base.OnTouchEvent(e);
        }
    }
}
