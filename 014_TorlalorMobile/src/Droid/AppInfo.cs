namespace Torlalor.Mobile.Droid
{
    /// <summary>
    /// The app's version as shown to the user.
    /// </summary>
    internal static class AppInfo
    {
        public static string DisplayAppInfo
        {
            get { return App.Version; }
        }
    }
}
