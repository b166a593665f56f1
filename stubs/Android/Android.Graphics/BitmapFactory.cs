// Stand-in for android.graphics.BitmapFactory: reads the size of a PNG, JPEG, GIF or BMP image from its bytes and
// gives a (blank) bitmap of that size; bytes that are no such image give null, as on Android.
using System.IO;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length <= 0) return null;
            var b = new byte[length];
            System.Array.Copy(data, offset, b, 0, length);
            return Size(b, out int w, out int h) ? Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888) : null;
        }

        /// <summary>Decoding options: only the size (InJustDecodeBounds, filling OutWidth/OutHeight), or 1/InSampleSize of it.</summary>
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; } = 1;
            public bool InPurgeable { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        static Bitmap Apply(Bitmap full, Options opts)
        {
            // For undecodable input OutWidth and OutHeight are left as they were, while Android
            // sets them to -1.
            if (full == null || opts == null) return full;
            opts.OutWidth = full.Width;
            opts.OutHeight = full.Height;
            if (opts.InJustDecodeBounds) return null;
            // Any sample size divides exactly as given, while Android rounds it down to a power of
            // two, so 3 acts as 2.
            var s = opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            return s == 1 ? full : Bitmap.CreateBitmap(System.Math.Max(1, full.Width / s), System.Math.Max(1, full.Height / s), Bitmap.Config.Argb8888);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts) => Apply(DecodeByteArray(data, offset, length), opts);
        public static Bitmap DecodeFile(string pathName, Options opts) => Apply(DecodeFile(pathName), opts);
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts) => Apply(DecodeStream(stream), opts);

        /// <summary>The drawable resource's image file (Resources/drawable*/name.png ...); null for XML drawables, as on Android.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var name = Android.Runtime.ResourceTable.GetName("Drawable", id) ?? Android.Runtime.ResourceTable.GetName("Mipmap", id);
            var file = name == null ? null : Android.Runtime.ResourceTable.FindFile("drawable", name) ?? Android.Runtime.ResourceTable.FindFile("mipmap", name);
            // There is no density scaling, while Android scales resource bitmaps to the screen
            // density.
            return file == null ? null : DecodeFile(file);
        }

        public static Bitmap DecodeFile(string pathName) =>
            File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length) : null;

        public static Bitmap DecodeStream(Stream stream)
        {
            var m = new MemoryStream();
            stream.CopyTo(m);
            var b = m.ToArray();
            return DecodeByteArray(b, 0, b.Length);
        }

        static bool Size(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return w > 0 && h > 0;
            }
            if (b.Length >= 10 && b[0] == (byte)'G' && b[1] == (byte)'I' && b[2] == (byte)'F')
            {
                w = b[6] | (b[7] << 8);
                h = b[8] | (b[9] << 8);
                return w > 0 && h > 0;
            }
            if (b.Length >= 26 && b[0] == (byte)'B' && b[1] == (byte)'M')
            {
                w = b[18] | (b[19] << 8) | (b[20] << 16) | (b[21] << 24);
                h = System.Math.Abs(b[22] | (b[23] << 8) | (b[24] << 16) | (b[25] << 24));
                return w > 0 && h > 0;
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte marker = b[i + 1];
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (b[i + 5] << 8) | b[i + 6];
                        w = (b[i + 7] << 8) | b[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            // Other formats such as WebP give null here, though Android decodes them.
            return false;
        }
    }
}
