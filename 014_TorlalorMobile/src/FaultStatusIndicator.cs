/*
 * A custom Android view holding one flag that says whether the fault it marks is active rather
 * than stored. Setting the flag asks the view to redraw.
 */
using Android.Content;
using Android.Util;
using Android.Views;

namespace Torlalor.Mobile
{
    /// <summary>
    /// Marks a fault as active or stored.
    /// </summary>
    class FaultStatusIndicator : View
    {
        private bool isActiveFault;

        public FaultStatusIndicator(Context context)
                : base(context)
        {
        }

        public FaultStatusIndicator(Context context, IAttributeSet attrs)
                : base(context, attrs)
        {
        }

        public bool IsActiveFault
        {
            get { return isActiveFault; }
            set
            {
                isActiveFault = value;
                // Invalidate schedules a redraw, so drawing code that reads IsActiveFault picks up
                // the new value on the next pass.
                Invalidate();
            }
        }
    }
}
