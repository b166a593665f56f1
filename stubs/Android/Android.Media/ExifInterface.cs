// Stand-in for android.media.ExifInterface: reads no EXIF tags here (the stand-in's images carry none), so a tag
// gives the caller's default.
namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationNormal = 1;
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate270 = 8;

        public ExifInterface(string filename) { FileName = filename; }
        public string FileName { get; }
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }
}
