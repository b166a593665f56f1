// Stand-in for android.media.MediaScannerConnection: asks the media index to (re)read files. This host has no media
// index; each path is reported back as scanned, with its file uri, to the callback given.
using Android.Content;

namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            if (paths == null || callback == null) return;
            foreach (var p in paths) callback.OnScanCompleted(p, Android.Net.Uri.FromFile(new Java.IO.File(p)));
        }

        public interface IOnScanCompletedListener : Android.Runtime.IJavaObject
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }
    }
}
