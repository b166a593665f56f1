// Stand-in for android.graphics.pdf.PdfRenderer: counts the pages of the PDF file ("/Type /Page" objects); rendering
// leaves the bitmap blank.
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Graphics.Pdf
{
    public sealed class PdfRenderer : Java.Lang.Object
    {
        public PdfRenderer(Android.OS.ParcelFileDescriptor input)
        {
            var bytes = System.IO.File.ReadAllBytes(input.FileDescriptor.Path);
            var text = Encoding.ASCII.GetString(bytes);
            PageCount = Regex.Matches(text, @"/Type\s*/Page(?!s)").Count;
        }

        public int PageCount { get; }
        public Page OpenPage(int index) => new Page(index);
        public void Close() { }

        public sealed class Page : Java.Lang.Object
        {
            internal Page(int index) { Index = index; }
            public int Index { get; }
            /// <summary>
            /// The size is fixed, while Android gives each page its own size.
            /// </summary>
            public int Width => 612;
            public int Height => 792;
            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode) { }
            public void Close() { }
        }
    }
}
