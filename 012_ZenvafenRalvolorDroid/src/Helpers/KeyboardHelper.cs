/*
 * Shows or hides the soft keyboard for a given view through the system InputMethodManager. A null
 * view makes either call do nothing.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    /// <summary>
    /// Keyboard helper.
    /// </summary>
	public static class KeyboardHelper
	{
        /// <summary>
        /// Hides the keyboard.
        /// </summary>
        /// <param name="view">View.</param>
		public static void HideKeyboard(View view)
		{
			if (view == null)
			{
				return;
			}
			var imm = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
            // Uses the view's window token, so any view in the focused window serves.
            imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
		}

        /// <summary>
        /// Shows the keyboard.
        /// </summary>
        /// <param name="view">View.</param>
		public static void ShowKeyboard(View view)
		{
			if (view == null)
			{
				return;
			}
			var imm = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
			// Implicit marks this as not an explicit user request, so the system may decline to
			// show the keyboard.
			imm.ShowSoftInput(view, ShowFlags.Implicit);
		}
	}
}
