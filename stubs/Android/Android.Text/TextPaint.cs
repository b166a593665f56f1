// Stand-in for android.text.TextPaint (the paint a TextView measures its text with).
namespace Android.Text
{
    public class TextPaint : Android.Graphics.Paint
    {
    }
}
