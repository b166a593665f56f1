// Stand-in for android.text.style.CharacterStyle (the code imports this namespace; no member is called).
namespace Android.Text.Style
{
    public abstract class CharacterStyle { }
}
