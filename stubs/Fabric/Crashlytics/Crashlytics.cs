// Stand-in for the Crashlytics Android binding: keeps the user name set (no crash reports are sent).
namespace Crashlytics
{
    public class Crashlytics : Java.Lang.Object
    {
        public static string UserName { get; private set; }
        public static bool HandlesManagedExceptions { get; private set; }

        public static void HandleManagedExceptions() { HandlesManagedExceptions = true; }
        public static void SetUserName(string name) { UserName = name; }
    }
}
