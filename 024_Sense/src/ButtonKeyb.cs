using Android.Views;
using Android.Widget;

namespace Sense
{
    /// <summary>
    /// Hidden form button that the on-screen keyboard clicks by Name (btClose, btEnter, btShift ...).
    /// ClassKeyboard finds it by Type.GetType("Sense.ButtonKeyb"), so it lives in this assembly.
    /// </summary>
    public class ButtonKeyb : Button
    {
        public ButtonKeyb(ClassAppBase app)
            : base(app)
        {
            LayoutParameters = new AbsoluteLayout.LayoutParams(0, 0, 0, 0);
            Visibility = ViewStates.Invisible;
        }

        public string Name { get; set; }

        public void Focus()
        {
            RequestFocus();
        }
    }
}
