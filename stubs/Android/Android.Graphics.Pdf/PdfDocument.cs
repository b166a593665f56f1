// Stand-in for android.graphics.pdf.PdfDocument: each page's canvas keeps the text, lines, rectangles and circles drawn
// on it at their place on the page; WriteTo writes those pages as a PDF through iText (text in a CJK font).
using System;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
        protected readonly List<Page> finished = new List<Page>();

        /// <summary>
        /// There is no check that the previous page was finished, while Android throws when a page
        /// is started while another is open.
        /// </summary>
        public Page StartPage(PageInfo pageInfo) => new Page(pageInfo);
        public void FinishPage(Page page) => finished.Add(page);
        /// <summary>
        /// This does nothing, while the real document frees itself and rejects later calls.
        /// </summary>
        public void Close() { }

        public void WriteTo(Stream output)
        {
            var size = finished.Count > 0 ? finished[0].Info : new PageInfo(595, 842, 0);
            var document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(size.PageWidth, size.PageHeight), 0, 0, 0, 0);
            var writer = PdfWriter.GetInstance(document, output);
            writer.CloseStream = false;
            // the words drawn may be Chinese, which the standard fonts cannot write
            var font = BaseFont.CreateFont("MSung-Light", "UniCNS-UCS2-H", BaseFont.NOT_EMBEDDED);
            for (int i = 0; i < Math.Max(1, finished.Count); i++)
            {
                if (i > 0)
                {
                    document.SetPageSize(new iTextSharp.text.Rectangle(finished[i].Info.PageWidth, finished[i].Info.PageHeight));
                    document.NewPage();
                }
                else
                    document.Open();
                writer.PageEmpty = false;
                if (i < finished.Count)
                    foreach (var draw in ((PageCanvas)finished[i].Canvas).Drawn)
                        draw(writer.DirectContent, font);
            }
            document.Close();
        }

        public sealed class Page : Java.Lang.Object
        {
            public Page(PageInfo info) { Info = info; Canvas = new PageCanvas(info); }
            public PageInfo Info { get; }
            public Canvas Canvas { get; }
        }

        public sealed class PageInfo : Java.Lang.Object
        {
            public PageInfo(int width, int height, int number) { PageWidth = width; PageHeight = height; PageNumber = number; }
            public int PageWidth { get; }
            public int PageHeight { get; }
            public int PageNumber { get; }

            public class Builder : Java.Lang.Object
            {
                readonly int width, height, number;
                public Builder(int pageWidth, int pageHeight, int pageNumber) { width = pageWidth; height = pageHeight; number = pageNumber; }
                public PageInfo Create() => new PageInfo(width, height, number);
            }
        }

        /// <summary>
        /// A page's canvas: each drawing is kept, with its place on the page and its paint's colour, width and size
        /// as they are when drawn, to be written on the PDF page (whose y runs up from the bottom).
        /// </summary>
        sealed class PageCanvas : Canvas
        {
            readonly float height;
            public readonly List<Action<PdfContentByte, BaseFont>> Drawn = new List<Action<PdfContentByte, BaseFont>>();

            public PageCanvas(PageInfo info) : base(Bitmap.CreateBitmap(info.PageWidth, info.PageHeight, Bitmap.Config.Argb8888)) { height = info.PageHeight; }

            public override void DrawText(string text, float x, float y, Paint paint)
            {
                float px = MapX(x), py = height - MapY(y), size = paint.TextSize * ScaleFactorY;
                var color = paint.Color;
                Drawn.Add((cb, font) =>
                {
                    cb.BeginText();
                    cb.SetRgbColorFill(color.R, color.G, color.B);
                    // All text uses one font, and the paint's typeface is ignored, unlike Android.
                    cb.SetFontAndSize(font, size);
                    cb.SetTextMatrix(px, py);
                    cb.ShowText(text ?? string.Empty);
                    cb.EndText();
                });
            }

            public override void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
            {
                float x1 = MapX(startX), y1 = height - MapY(startY), x2 = MapX(stopX), y2 = height - MapY(stopY);
                Add(paint, cb => { cb.MoveTo(x1, y1); cb.LineTo(x2, y2); });
            }

            public override void DrawRect(float left, float top, float right, float bottom, Paint paint) => DrawRoundRect(new RectF(left, top, right, bottom), 0, 0, paint);

            public override void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
            {
                // Only rx is used for the corners, while Android keeps rx and ry apart.
                float x = MapX(rect.Left), y = height - MapY(rect.Bottom), w = rect.Width() * ScaleFactorX, h = rect.Height() * ScaleFactorY, r = rx * ScaleFactorX;
                Add(paint, cb => cb.RoundRectangle(x, y, w, h, r));
            }

            public override void DrawCircle(float cx, float cy, float radius, Paint paint)
            {
                float x = MapX(cx), y = height - MapY(cy), r = radius * ScaleFactorX;
                Add(paint, cb => cb.Circle(x, y, r));
            }

            /// <summary>A shape filled or stroked as the paint's style says, in the paint's colour (and dashes).</summary>
            void Add(Paint paint, Action<PdfContentByte> shape)
            {
                // Alpha is dropped, so only red, green and blue reach the page.
                var color = paint.Color;
                // A FillAndStroke paint only fills here, while Android fills and then strokes.
                var fill = paint.PaintStyle != Paint.Style.Stroke;
                float width = paint.StrokeWidth * ScaleFactorX;
                var dash = (paint.PathEffect as DashPathEffect)?.Intervals;
                // Only the first on/off pair is used, with no phase, while Android repeats all the
                // intervals from the effect's phase.
                float on = dash != null && dash.Length >= 2 ? dash[0] * ScaleFactorX : 0, off = on > 0 ? dash[1] * ScaleFactorX : 0;
                Drawn.Add((cb, font) =>
                {
                    cb.SaveState();
                    if (fill)
                        cb.SetRgbColorFill(color.R, color.G, color.B);
                    else
                    {
                        cb.SetRgbColorStroke(color.R, color.G, color.B);
                        cb.SetLineWidth(width);
                        if (on > 0)
                            cb.SetLineDash(on, off, 0);
                    }
                    shape(cb);
                    if (fill)
                        cb.Fill();
                    else
                        cb.Stroke();
                    cb.RestoreState();
                });
            }
        }
    }
}
