// Stand-in for android.provider.MediaStore: the media content provider's names; Images.Media reads an image back
// from the file a content uri stands for.
using Android.Content;
using Android.Graphics;

namespace Android.Provider
{
    public class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public class Images : Java.Lang.Object
        {
            public class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }

                public static Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    using (var s = cr.OpenInputStream(url)) return BitmapFactory.DecodeStream(s);
                }
            }
        }
    }
}
