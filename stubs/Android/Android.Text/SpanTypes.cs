// Stand-in for android.text.Spanned span flags (Xamarin's SpanTypes).
namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }
}
