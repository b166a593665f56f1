// Stand-in for android.text.Spannable (text that can carry spans).
namespace Android.Text
{
    public interface ISpannable : ISpanned { }
}
