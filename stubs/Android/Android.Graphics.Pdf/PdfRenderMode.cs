// Stand-in for the android.graphics.pdf.PdfRenderer.Page render modes (Xamarin's PdfRenderMode).
namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode { ForDisplay = 1, ForPrint = 2 }
}
