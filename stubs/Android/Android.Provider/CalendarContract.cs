// Stand-in for android.provider.CalendarContract: the calendar provider's content uri.
namespace Android.Provider
{
    public static class CalendarContract
    {
        public const string Authority = "com.android.calendar";
        public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://" + Authority);
    }
}
