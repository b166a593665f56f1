// Stand-in for android.text.Spanned / Editable.
namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }
    public interface IEditable : ISpanned
    {
        IEditable Append(string text);
        void Clear();
    }
}
