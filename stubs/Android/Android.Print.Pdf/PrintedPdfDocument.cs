// Stand-in for android.print.pdf.PrintedPdfDocument: pages sized from the print attributes (mils → points).
using Android.Content;
using Android.Graphics.Pdf;
using Android.Print;

namespace Android.Print.Pdf
{
    public class PrintedPdfDocument : PdfDocument
    {
        readonly int width, height;
        public PrintedPdfDocument(Context context, PrintAttributes attributes)
        {
            width = attributes.GetMediaSize().WidthMils * 72 / 1000;
            height = attributes.GetMediaSize().HeightMils * 72 / 1000;
        }
        public int PageWidth => width;
        public int PageHeight => height;
        /// <summary>
        /// Unlike Android, no content rect is set from the print margins.
        /// </summary>
        public Page StartPage(int pageNumber) => StartPage(new PageInfo(width, height, pageNumber));
    }
}
