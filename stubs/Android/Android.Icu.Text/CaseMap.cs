// Stand-in for android.icu.text.CaseMap (no member is used; the namespace is named in usings).
namespace Android.Icu.Text
{
    public class CaseMap : Java.Lang.Object
    {
    }
}
