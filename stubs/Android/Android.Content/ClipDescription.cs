// Stand-in for android.content.ClipDescription.
namespace Android.Content
{
    public class ClipDescription : Java.Lang.Object
    {
        public ClipDescription(string label, string[] mimeTypes) { Label = label; MimeTypes = mimeTypes; }
        public string Label { get; }
        public string[] MimeTypes { get; }
    }
}
