// Stand-in for android.graphics.pdf.PdfDocument: pages are started/finished (nothing is drawn); WriteTo writes a
// valid PDF with that many blank pages of the page size.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
        protected readonly List<PageInfo> finished = new List<PageInfo>();
        public IList<PageInfo> Pages => finished;

        public Page StartPage(PageInfo pageInfo) => new Page(pageInfo);
        public void FinishPage(Page page) => finished.Add(page.Info);
        public void Close() { }

        public void WriteTo(Stream output)
        {
            var offsets = new List<long>();
            var sb = new MemoryStream();
            void W(string s) { var b = Encoding.ASCII.GetBytes(s); sb.Write(b, 0, b.Length); }
            W("%PDF-1.4\n");
            int n = finished.Count;
            offsets.Add(sb.Position); W("1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n");
            var kids = new StringBuilder();
            for (int i = 0; i < n; i++) kids.Append(3 + i).Append(" 0 R ");
            offsets.Add(sb.Position); W("2 0 obj << /Type /Pages /Kids [" + kids + "] /Count " + n + " >> endobj\n");
            for (int i = 0; i < n; i++)
            {
                offsets.Add(sb.Position);
                W((3 + i) + " 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 " + finished[i].PageWidth + " " + finished[i].PageHeight + "] >> endobj\n");
            }
            long xref = sb.Position;
            W("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) W(o.ToString("0000000000") + " 00000 n \n");
            W("trailer << /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            sb.Position = 0;
            sb.CopyTo(output);
        }

        public sealed class Page : Java.Lang.Object
        {
            public Page(PageInfo info) { Info = info; Canvas = new Canvas(Bitmap.CreateBitmap(info.PageWidth, info.PageHeight, Bitmap.Config.Argb8888)); }
            public PageInfo Info { get; }
            public Canvas Canvas { get; }
        }

        public sealed class PageInfo : Java.Lang.Object
        {
            public PageInfo(int width, int height, int number) { PageWidth = width; PageHeight = height; PageNumber = number; }
            public int PageWidth { get; }
            public int PageHeight { get; }
            public int PageNumber { get; }
        }
    }
}
