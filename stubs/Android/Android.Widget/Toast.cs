// Stand-in for android.widget.Toast: shown toasts are recorded and printed by the host.
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        string text;
        public Toast(Context context) { }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public void SetText(string s) => text = s;
        /// <summary>
        /// An empty body: the text is left as it was, unlike Android, which sets it to the string
        /// resource.
        /// </summary>
        public void SetText(int resId) { }
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show()
        {
            var t = text ?? Texts(View);
            lock (ActivityThread.Toasts) ActivityThread.Toasts.Add(t);
            ActivityThread.Print("[toast] " + t);
        }
        public void Cancel() { }
        // the texts of a custom toast view
        static string Texts(View v) => v is TextView tv ? tv.Text : v is ViewGroup g ? string.Join(" ", g.Children.Select(Texts).Where(s => !string.IsNullOrEmpty(s))) : null;
    }

    public enum ToastLength { Short = 0, Long = 1 }
}
