// Stand-in for android.graphics.Bitmap: a size and blank pixels; Compress writes a real (blank) PNG so files that
// the code saves are valid images.
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        Bitmap(int w, int h) { Width = w; Height = h; }
        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
        public static Bitmap CreateBitmap(Bitmap source) => new Bitmap(source.Width, source.Height);
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);
        /// <summary>The (x, y, width, height) part of source transformed by m: scaled, and turned a quarter swaps the sides.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            int w = (int)System.Math.Round(width * (m?.ScaleX ?? 1)), h = (int)System.Math.Round(height * (m?.ScaleY ?? 1));
            // Angles other than quarter turns keep the scaled size, while Android enlarges the
            // bitmap to hold the turned rectangle.
            bool quarter = m != null && System.Math.Abs(m.Rotation % 180) == 90;
            return new Bitmap(quarter ? h : w, quarter ? w : h);
        }
        /// <summary>
        /// This only sets the flag, so later use does not throw, unlike Android.
        /// </summary>
        public void Recycle() => IsRecycled = true;
        Config config = Config.Argb8888;
        public Config GetConfig() => config;
        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height) { config = config };

        /// <summary>
        /// Format and quality are ignored, so a PNG is written even for Jpeg or Webp.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            WritePng(stream, Width, Height);
            return true;
        }

        static void WritePng(Stream s, int w, int h)
        {
            void Chunk(string type, byte[] data)
            {
                var t = System.Text.Encoding.ASCII.GetBytes(type);
                var len = new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
                s.Write(len, 0, 4); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
                uint crc = Crc32(t, data);
                s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
            }
            s.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk("IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + w * 3];
                // Pixels are written white and opaque, while a new Android bitmap is transparent.
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            Chunk("IDAT", raw.ToArray());
            Chunk("IEND", new byte[0]);
        }

        static uint Crc32(byte[] a, byte[] b)
        {
            uint c = 0xffffffff;
            foreach (var arr in new[] { a, b })
                foreach (var x in arr)
                {
                    c ^= x;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
                }
            return c ^ 0xffffffff;
        }

        public enum Config { Alpha8, Rgb565, Argb4444, Argb8888 }
        public enum CompressFormat { Jpeg, Png, Webp }
    }
}
