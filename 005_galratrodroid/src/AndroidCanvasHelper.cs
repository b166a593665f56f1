/*
 * Adapts an Android Canvas to the shared ICanvas drawing interface, so view models can draw in
 * density-independent units. It keeps one stroke paint, one fill paint and one text paint for all
 * calls. The set methods configure those paints and later draw or fill calls reuse them, so a
 * style stays in force until it is set again. drawing() scales the canvas by screen density around
 * the model's work, and image helpers undo that scale to place bitmaps at pixel size.
 * SemicircleMeterViewBase builds a fresh helper on every OnDraw and hands it to its model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.Content.Res;
using Android.App;
using galratro.application;
using galratro.domain;
using Point = galratro.application.Point;
using Size = galratro.application.Size;

namespace galratro.droid
{
    public class AndroidCanvasHelper : ICanvas
    {
        private Canvas canvas;
        private Paint strokePaint, fillPaint, textPaint;

        public float width { get; set; }
        public float height { get; set; }

        public AndroidCanvasHelper(Canvas canvas)
        {
            this.canvas = canvas;
            // 處理在縮小的情況下，線條會出現鋸齒狀的情況
            this.canvas.DrawFilter = new PaintFlagsDrawFilter(0, PaintFlags.AntiAlias | PaintFlags.FilterBitmap);
            // Canvas pixels become dp, matching the density scale drawing() applies; e.g. 1080 px
            // at density 3 gives width 360.
            width = PxToDp(canvas.Width);
            height = PxToDp(canvas.Height);

            strokePaint = new Paint(PaintFlags.AntiAlias);
            fillPaint = new Paint(PaintFlags.AntiAlias);
            textPaint = new Paint(PaintFlags.AntiAlias);

            strokePaint.AntiAlias = true;
            fillPaint.AntiAlias = true;
            textPaint.AntiAlias = true;
        }

        public void drawing(Action handler)
        {
            // 儲存現在的畫面狀態
            var saveCount = canvas.Save();
            // 這邊讓整層畫布倍率變成原本iphone大小
            canvas.Scale(Resources.System.DisplayMetrics.Density, Resources.System.DisplayMetrics.Density);

            // 丟給iOS或Android畫
            handler();

            // 恢復原本的畫布大小規格
            canvas.RestoreToCount(saveCount);
        }

        /// <summary>
        /// Solid line: a null interval array clears any dash left on the shared stroke paint.
        /// </summary>
        public void setStroke(string colorCode, float width, string capType)
        {
            setStroke(colorCode, width, null, capType);
        }

        public void setStroke(string colorCode, float width, float[] intervals)
        {
            setStroke(colorCode, width, intervals, "Butt");
        }

        public void setStroke(string colorCode, float width, float[] intervals, string capType)
        {
            strokePaint.Color = Color.ParseColor(colorCode);
            strokePaint.StrokeWidth = width;
            // Upper-casing maps names such as "Round" or "Butt" onto the Paint.Cap constants ROUND
            // and BUTT.
            strokePaint.StrokeCap = Paint.Cap.ValueOf(capType.ToUpper());
            // Intervals alternate on and off lengths with phase 0; null removes the previous dash
            // effect.
            strokePaint.SetPathEffect(intervals != null ? new DashPathEffect(intervals, 0) : null);
            strokePaint.SetStyle(Paint.Style.Stroke);
        }

        public void setFill(string colorCode, float alpha)
        {
            fillPaint.Color = Color.ParseColor(colorCode);
            // Alpha is set after Color so it overrides any alpha in colorCode; 0.5 maps to
            // (int)127.5 = 127.
            fillPaint.Alpha = (int)(255 * alpha);
            fillPaint.SetStyle(Paint.Style.Fill);
        }

        public void setBackgroundColor(string colorCode)
        {
            // Paints the whole current clip, ignoring the stroke and fill paints.
            canvas.DrawColor(Color.ParseColor(colorCode));
        }

        public void drawLine(Point start, Point end)
        {
            canvas.DrawLine(start.x, start.y, end.x, end.y, strokePaint);
        }

        public void drawPath(IList<Point> points)
        {
            var path = new Path();
            // The first point starts the path and each later point adds a straight segment; an
            // empty list draws nothing.
            for (var i = 0; i < points.Count; i++)
            {
                var point = points[i];
                if (i == 0)
                    path.MoveTo(point.x, point.y);
                else
                    path.LineTo(point.x, point.y);
            }
            // The path is left open, unlike fillPath, which closes it.
            canvas.DrawPath(path, strokePaint);
        }

        public void drawRect(Point start, Point end)
        {
            canvas.DrawRect(start.x, start.y, end.x, end.y, strokePaint);
        }

        public void drawArc(Point center, float radius, float startAngle, float sweepAngle)
        {
            // Android measures 0 degrees at three o'clock, so subtracting 90 makes 0 point up;
            // e.g. 0 becomes -90, the twelve o'clock position.
            startAngle -= 90;
            // The bounds are centred on the origin, and moveToDraw shifts that origin to the
            // centre point.
            var rect = new RectF(-radius, -radius, radius, radius);
            moveToDraw(center.x, center.y, () =>
            {
                canvas.DrawArc(rect, startAngle, sweepAngle, false, strokePaint);
            });
        }

        public void drawCircle(Point center, float radius)
        {
            canvas.DrawCircle(center.x, center.y, radius, strokePaint);
        }

        public void drawText(string text, Point position, string colorCode, float fontSize, bool isBold = false)
        {
            if (string.IsNullOrEmpty(text))
                text = string.Empty;

            textPaint.Color = Color.ParseColor(colorCode);
            var typeFace = Typeface.Create(Typeface.SansSerif, isBold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            textPaint.SetTypeface(typeFace);
            // getTextSize also sets the font size, alignment and fill style on textPaint, so it
            // must run before DrawText here.
            var size = getTextSize(text, fontSize);
            // DrawText takes a baseline, so adding the computed height makes position the top-left
            // corner of the text.
            canvas.DrawText(text, position.x, position.y + size.height, textPaint);
        }

        public void drawText(string text, Point position, string colorCode, float fontSize, string typeFaceName)
        {
            textPaint.Color = Color.ParseColor(colorCode);
            Typeface typeFace;
            // Names ending in .ttf load from the app's assets; any other name is treated as a font
            // family name.
            if (typeFaceName.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase))
            {
                typeFace = Typeface.CreateFromAsset(Application.Context.Assets, typeFaceName);
            }
            else
            {
                typeFace = Typeface.Create(typeFaceName, TypefaceStyle.Normal);
            }
            textPaint.SetTypeface(typeFace);
            var size = getTextSize(text, fontSize);
            canvas.DrawText(text, position.x, position.y + size.height, textPaint);
        }

        /// <summary>
        /// Translates to position and then scales by 1/density, cancelling the scale from drawing()
        /// so the bitmap is drawn at its pixel size. With SrcAtop, the image shows only over pixels
        /// already drawn.
        /// </summary>
        public void drawImage(Point position, object image, bool SrcAtop)
        {
            moveToDraw(position.x, position.y, () =>
            {
                var saveCount = canvas.Save();
                // Density raised to the power -1; e.g. density 2 gives 0.5.
                var densityTo1 = (float)Math.Pow(Resources.System.DisplayMetrics.Density, -1);
                canvas.Scale(densityTo1, densityTo1);
                var bitmap = image as Bitmap;
                // A null paint draws the bitmap with default settings.
                Paint paint = null;
                if (SrcAtop)
                {
                    paint = new Paint(PaintFlags.AntiAlias);
                    paint.AntiAlias = true;
                    paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcAtop));
                }
                canvas.DrawBitmap(bitmap, 0, 0, paint);
                canvas.RestoreToCount(saveCount);
            });
        }

        public void fillPath(IList<Point> points)
        {
            var path = new Path();
            for (var i = 0; i < points.Count; i++)
            {
                var point = points[i];
                if (i == 0)
                    path.MoveTo(point.x, point.y);
                else
                    path.LineTo(point.x, point.y);
            }
            // Closing joins the last point back to the first before filling.
            path.Close();
            canvas.DrawPath(path, fillPaint);
        }

        public void fillRect(Point start, Point end, float radius)
        {
            var rect = new RectF(start.x, start.y, end.x, end.y);
            // A radius of 0 gives square corners.
            canvas.DrawRoundRect(rect, radius, radius, fillPaint);
        }

        public void fillCircle(Point center, float radius)
        {
            canvas.DrawCircle(center.x, center.y, radius, fillPaint);
        }

        /// <summary>
        /// Width is the sum of the per-character advance widths. Height is (boundsHeight - Bottom +
        /// Top) / 2 - Top; with bounds 20, Top -24 and Bottom 6, that is (20 - 6 - 24) / 2 + 24 =
        /// 19. Null or empty text returns a default Size.
        /// </summary>
        public Size getTextSize(String text, float fontSize)
        {
            if (string.IsNullOrEmpty(text))
                return new Size();

            var widths = new float[text.Length];

            var rect = new Rect();
            textPaint.TextSize = fontSize;
            textPaint.TextAlign = Paint.Align.Left;
            textPaint.SetStyle(Paint.Style.Fill);

            textPaint.GetTextWidths(text, widths);
            textPaint.GetTextBounds(text, 0, text.Length, rect);

            var fm = textPaint.GetFontMetrics();
            return new Size
            {
                width = widths.ToList().Sum(),
                height = (rect.Height() - fm.Bottom + fm.Top) / 2 - fm.Top
            };
        }

        public Size getImageSize(object image, bool scalable)
        {
            var bitmap = image as Bitmap;
            // Converts bitmap pixels to dp; e.g. 300 px at density 3 gives 100.
            var densityTo1 = (float)Math.Pow(Resources.System.DisplayMetrics.Density, -1);
            return new Size
            {
                width = bitmap.Width * densityTo1,
                height = bitmap.Height * densityTo1
            };
        }

        /// <summary>
        /// Translates back by the same amount instead of using Save/Restore, so any other transform
        /// the handler makes stays on the canvas. rotateToDraw depends on this.
        /// </summary>
        public void moveToDraw(float x, float y, Action handler)
        {
            canvas.Translate(x, y);
            handler();
            canvas.Translate(-x, -y);
        }

        /// <summary>
        /// The first call rotates about (x, y): translate there, rotate, then translate back. The
        /// handler draws in the rotated space, and the second call applies the opposite rotation
        /// about the same point.
        /// </summary>
        public void rotateToDraw(float degress, float x, float y, Action handler)
        {
            moveToDraw(x, y, () =>
            {
                // 畫布旋轉
                canvas.Rotate(degress, 0, 0);
            });

            // 在此處繪圖
            handler();

            moveToDraw(x, y, () =>
            {
                // 最後畫布角度復原
                canvas.Rotate(-degress, 0, 0);
            });
        }

        /// <summary>
        /// Save/RestoreToCount removes the circular clip once the handler returns.
        /// </summary>
        public void clicpCircle(Point center, float radius, Action handler)
        {
            var saveCount = canvas.Save();
            var circle = new Path();
            circle.AddCircle(center.x, center.y, radius, Path.Direction.Cw);
            canvas.ClipPath(circle);
            handler();
            canvas.RestoreToCount(saveCount);
        }

        public object getImageWithColor(object image, string color)
        {
            return getImageWithGradient(image, new string[] { color });
        }

        public object getImageWithGradient(object image, string[] colors)
        {
            var bitmap = image as Bitmap;
            // The copy is a mutable ARGB_8888 bitmap, which a Canvas can draw into.
            var newBitmap = bitmap.Copy(Bitmap.Config.Argb8888, true);
            var destCanvas = new Canvas(newBitmap);
            destCanvas.DrawFilter = new PaintFlagsDrawFilter(0, PaintFlags.AntiAlias | PaintFlags.FilterBitmap);
            // 設定交集部分的遮蔽效果 ( 如果交集以外的部分需要被取代，則這邊給 PorterDuff.Mode.SrcOut 即可 )
            var paint = new Paint(PaintFlags.AntiAlias);
            // SrcIn keeps only the parts of the colour paint that land on the bitmap's
            // non-transparent pixels, so the shape and its alpha are kept and only the colour
            // changes.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            switch (colors.Length)
            {
                case 1:
                    // 設定純色
                    paint.Color = Color.ParseColor(colors[0]);
                    break;
                case 2:
                    // 設定線性漸層色
                    paint.SetShader(new LinearGradient(0, 0, 0, bitmap.Height, Color.ParseColor(colors[0]), Color.ParseColor(colors[1]), Shader.TileMode.Mirror));
                    break;
            }
            destCanvas.DrawBitmap(bitmap, 0, 0, null);
            destCanvas.DrawPaint(paint);

            return newBitmap;
        }

        /// <summary>
        /// Simply runs the handler on the current canvas.
        /// </summary>
        public void combinedImage(Action handler)
        {
            handler();
        }

        float PxToDp(float px)
        {
            var ret = px / Resources.System.DisplayMetrics.Density;
            return (float)ret;
        }
    }

    /// <summary>
    /// Base for half-circle meter views. Its model comes from the subclass's Model getter, which is
    /// called from the base constructor, before the subclass's own constructor body runs.
    /// </summary>
    public abstract class SemicircleMeterViewBase : Android.Widget.RelativeLayout
    {
        protected AppCore core;
        protected SemicircleMeterViewModel model;
        protected abstract SemicircleMeterViewModel Model { get; }

        public virtual MeasureValue Value { set { model.Value = value; } }

        public SemicircleMeterViewBase(Android.Content.Context context) : base(context) { Initialize(); }

        public SemicircleMeterViewBase(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { Initialize(); }

        public SemicircleMeterViewBase(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }

        void Initialize()
        {
            core = ApplicationCore.instance;
            model = Model;
            // ViewGroups skip OnDraw by default; this flag makes Android call it.
            SetWillNotDraw(false);
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            // Each frame's canvas gets a new helper, which recomputes width and height in dp from
            // that canvas.
            model.draw(new AndroidCanvasHelper(canvas));
        }
    }
}
