/*
 * A RelativeLayout that gives the same press feedback as AlphaButton. It drops to half opacity on
 * touch down, returns to full opacity on release or cancel, and still hands every event to the
 * base layout.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public class AlphaRelativeLayout : RelativeLayout
    {
        public AlphaRelativeLayout(Context context) : base(context)
        {
        }

        public AlphaRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Move events are neither Down nor Up, so the layout stays dimmed while a finger drags
            // across it.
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
