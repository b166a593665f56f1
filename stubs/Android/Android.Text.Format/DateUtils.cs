// Stand-in for android.text.format.DateUtils (the code imports this namespace; no member is called).
namespace Android.Text.Format
{
    public class DateUtils { }
}
