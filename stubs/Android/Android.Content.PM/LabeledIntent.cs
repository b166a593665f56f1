// Stand-in for android.content.pm.LabeledIntent: an intent with the label and icon a chooser shows for it.
namespace Android.Content.PM
{
    public class LabeledIntent : Intent
    {
        public LabeledIntent(Intent origIntent, string sourcePackage, Java.Lang.ICharSequence nonLocalizedLabel, int icon) : base(origIntent)
        {
            SourcePackage = sourcePackage; NonLocalizedLabel = nonLocalizedLabel?.ToString(); IconResource = icon;
        }
        public string SourcePackage { get; }
        public string NonLocalizedLabel { get; }
        public int IconResource { get; }
    }
}
