// Stand-in for androidx.core.content.FileProvider: a content:// uri naming the file under the authority.
namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + "/files/" + file.Name);
    }
}
