using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AppServices.Utility
{
    /// <summary>
    /// Toast with the app's look: coloured text of the given size beside an icon, on a background
    /// drawable.
    /// </summary>
    public static class MessageBox
    {
        public static void showToastMessage(Context context, string message, Color textColor, int iconRes, int textSize, ToastLength length, int backgroundRes)
        {
            TextView text = new TextView(context);
            text.Text = message;
            text.SetTextColor(textColor);
            text.SetTextSize(ComplexUnitType.Sp, textSize);
            text.SetCompoundDrawablesWithIntrinsicBounds(iconRes, 0, 0, 0);
            text.SetBackgroundResource(backgroundRes);

            Toast toast = Toast.MakeText(context, message, length);
            toast.View = text;
            toast.Show();
        }
    }
}
