// Stand-in for android.icu.util.ULocale (the code imports this namespace; no member is called).
namespace Android.Icu.Util
{
    public class ULocale { }
}
