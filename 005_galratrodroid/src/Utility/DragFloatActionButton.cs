using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Analytics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content.Res;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;

using galratro.application;

namespace galratro.droid.Utility
{
    /// <summary>
    /// The Register name lets layouts refer to this view as galratro.droid.DragFloatActionButton.
    /// </summary>
    [Register("galratro.droid.DragFloatActionButton")]
    public class DragFloatActionButton : FloatingActionButton
    {
        /// <summary>
        /// These drag fields are declared but never set; touch handling is passed straight to
        /// FloatingActionButton.
        /// </summary>
        private int slop; // Minimum distance on the move
        private int parentHeight; // Parent Window Height
        private int parentWidth; // Parent window width
        private int lastX; // Original abscissa last observed touch screen
        private int lastY; // Original ordinate last observed touch screen
        private bool isDrag;

        // constructor
        public DragFloatActionButton(Context context) : base(context)
        {
            init(context);
        }

        public DragFloatActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            init(context);
        }

        public DragFloatActionButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            init(context);
        }

        private void init(Context context)
        {
        }

        /// <summary>
        /// Passing the event to the base keeps the normal click behaviour of the button.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return base.OnTouchEvent(e);
        }
    }
}
