// Stand-in for android.content.pm.ResolveInfo: an activity (of some app) that takes an intent.
namespace Android.Content.PM
{
    public class ResolveInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public ActivityInfo ActivityInfo { get; set; }
        public string Label { get; set; }
        public int Icon { get; set; }
        public Java.Lang.ICharSequence LoadLabel(PackageManager pm) => new Java.Lang.String(Label ?? ActivityInfo?.Name ?? PackageName);
    }
}
