namespace Torlalor.Mobile.Localization
{
    /// <summary>
    /// Localized texts of the Android screens.
    /// </summary>
    internal static class Resources
    {
        public static string ModuleOverview_Dataplate
        {
            get { return "Dataplate"; }
        }

        public static string ModuleOverview_Faults
        {
            get { return "Faults"; }
        }

        public static string ModuleOverview_DataMonitor
        {
            get { return "Data Monitor"; }
        }

        public static string ModuleOverview_Diagnostics
        {
            get { return "Diagnostic Tests"; }
        }

        public static string ModuleOverview_TripInfo
        {
            get { return "Trip Information"; }
        }

        public static string Ok
        {
            get { return "OK"; }
        }

        public static string Cancel
        {
            get { return "Cancel"; }
        }
    }
}
