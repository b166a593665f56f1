// Stand-in for com.instabug.bug.BugReporting: opens the report screen of the stand-in (counted).
namespace Com.Instabug.Bug
{
    public static class BugReporting
    {
        public static void Show(int reportType) => Com.Instabug.Library.Instabug.Show();
    }
}
