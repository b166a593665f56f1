// Stand-in for Xamarin's [Activity] attribute; the host reads MainLauncher, Label, Theme and NoHistory.
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public bool ClearTaskOnLaunch { get; set; }
        public bool Enabled { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public bool Exported { get; set; }
        public bool HardwareAccelerated { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public UiOptions UiOptions { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    /// <summary>
    /// Declared here in Android.App; Xamarin puts UiOptions in Android.Content.PM, with the same
    /// values.
    /// </summary>
    public enum UiOptions { None = 0, SplitActionBarWhenNarrow = 1 }
}
