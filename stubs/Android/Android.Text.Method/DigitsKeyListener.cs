// Stand-in for android.text.method.DigitsKeyListener: accepts only the given characters (Accepts checks a text).
namespace Android.Text.Method
{
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        readonly string accepted;
        DigitsKeyListener(string accepted) { this.accepted = accepted; }
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
        public InputTypes InputType => InputTypes.ClassText;
        public bool Accepts(string text) => text == null || System.Linq.Enumerable.All(text, c => accepted.IndexOf(c) >= 0);
    }
}
