// Stand-in for android.support.v4.content.FileProvider: a content:// URI for a file under the given authority.
using Android.Content;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/files/" + System.Uri.EscapeDataString(file.Name));
    }
}
