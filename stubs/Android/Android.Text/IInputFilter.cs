// Stand-in for android.text.InputFilter.
namespace Android.Text
{
    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int max;
        public InputFilterLengthFilter(int max) { this.max = max; }
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // Dest and the start and end offsets are ignored here, unlike Android, which also
            // counts the text kept in dest.
            var s = source.ToString();
            return s.Length <= max ? null : new Java.Lang.String(s.Substring(0, max));
        }
    }
}
