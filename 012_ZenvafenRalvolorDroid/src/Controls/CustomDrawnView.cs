/*
 * Abstract base View for subclasses that paint themselves on a Canvas. Each helper converts its dp
 * arguments to pixels with ResolutionHelper.ToPixel, sets up the one shared anti-aliased Paint,
 * and makes one or two Canvas calls. Every helper changes that same Paint, so settings such as
 * text alignment, typeface, bitmap filtering and stroke width carry over into later calls. Only
 * DrawDashLine resets anything afterwards, and only its path effect.
 * ResolutionHelper.InitStaticVariable must run first, because ToPixel multiplies by its Density.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Zenvafen.Ralvolor.Droid.Helpers;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    public abstract class CustomDrawnView : View
    {
        protected CustomDrawnView(Context c) : base(c)
        {
        }

        protected CustomDrawnView(Context c, IAttributeSet a) : base(c, a)
        {
        }

        protected CustomDrawnView(Context c, IAttributeSet a, int s) : base(c, a, s)
        {
        }

        /// <summary>
        /// This single Paint is shared by every helper and exposed to subclasses through the Paint
        /// property. Anything a subclass sets on it stays in effect for later helper calls unless
        /// that helper overrides it.
        /// </summary>
        private readonly Paint paint = new Paint(PaintFlags.AntiAlias);

        protected Paint Paint
        {
            get { return paint; }
        }

        /// <summary>
        /// Draws right-aligned text, so x is the right edge of the text. The baseline is moved half
        /// the text size below y so the text sits roughly centred on y. Example: fontSize 14 at
        /// density 2 gives TextSize 28 px, since (int)(28.5) is 28, so the baseline lands 14 px
        /// below y.
        /// </summary>
        protected void DrawText(Canvas c, string text, float x, float y, Color textColour, bool bold = false, int fontSize = 14)
        {
            paint.Color = textColour;
            paint.TextSize = ResolutionHelper.ToPixel(fontSize);
            paint.TextAlign = Paint.Align.Right;

            if (bold)
                paint.SetTypeface(Typeface.DefaultBold);
            else
                paint.SetTypeface(Typeface.Default);

            paint.SetStyle(Paint.Style.Fill);

            c.DrawText(text, x, y + paint.TextSize / 2, paint);
        }

        /// <summary>
        /// Centre-aligned overload that takes an explicit typeface: x is the horizontal centre, and
        /// the baseline gets the same half-text-size shift as the other overload.
        /// </summary>
        protected void DrawText(Canvas c, string text, float x, float y, Color textColour, Typeface typeface, bool bold = false, int fontSize = 14)
        {
            paint.Color = textColour;
            paint.TextSize = ResolutionHelper.ToPixel(fontSize);
            paint.TextAlign = Paint.Align.Center;
            paint.SetTypeface(typeface);
            paint.SetStyle(Paint.Style.Fill);

            c.DrawText(text, x, y + paint.TextSize / 2, paint);
        }

        /// <summary>
        /// Draws a pie wedge (useCenter is true), filled first and then outlined on the same oval,
        /// with angles in degrees as Canvas.DrawArc expects. The radius is already in pixels and is
        /// not converted; only borderWidth is. Example: centre (100,100) with radius 50 gives an
        /// oval spanning 50 to 150 on both axes.
        /// </summary>
        protected void DrawArcWithBorder(Canvas c, PointF centre, int radius, float startAngle, float sweepAngle, Color fillColour, Color borderColour, float borderWidth)
        {
            RectF oval = new RectF(centre.X - radius, centre.Y - radius, centre.X + radius, centre.Y + radius);

            // The stroke width is set before the fill pass, which ignores it; it only takes effect
            // for the border pass.
            paint.StrokeWidth = ResolutionHelper.ToPixel(borderWidth);
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = fillColour;
            c.DrawArc(oval, startAngle, sweepAngle, true, paint);

            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = borderColour;
            c.DrawArc(oval, startAngle, sweepAngle, true, paint);
        }

        /// <summary>
        /// Fills a rounded rectangle, then strokes its border on a copy of the rectangle shrunk by
        /// the border width on the right and bottom only. The rectangle is in pixels; cornerRadius
        /// and borderWidth are in dp. Example: rect 0,0,100,50 with borderWidth 1 at density 2
        /// gives a 2 px border stroked on 0,0,98,48.
        /// </summary>
        protected void DrawRectWithBorder(Canvas c, RectF rect, Color fillColour, Color borderColour, float borderWidth, float cornerRadius)
        {
            int r = ResolutionHelper.ToPixel(cornerRadius);

            paint.SetStyle(Paint.Style.Fill);
            paint.Color = fillColour;
            c.DrawRoundRect(rect, r, r, paint);

            var boderWidthPixel = ResolutionHelper.ToPixel(borderWidth);
            paint.StrokeWidth = boderWidthPixel;
            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = borderColour;

            var adjustedRect = new RectF(rect.Left, rect.Top, rect.Right - boderWidthPixel, rect.Bottom - boderWidthPixel);
            c.DrawRoundRect(adjustedRect, r, r, paint);
        }

        /// <summary>
        /// The default width of 0.5 dp becomes 1 px at density 2, since (int)(1.5) is 1.
        /// </summary>
        protected void DrawLine(Canvas c, float fromX, float fromY, float toX, float toY, Color colour, float width = 0.5f)
        {
            paint.StrokeWidth = ResolutionHelper.ToPixel(width);
            paint.SetStyle(Paint.Style.FillAndStroke);
            paint.Color = colour;
            c.DrawLine(fromX, fromY, toX, toY, paint);
        }

        /// <summary>
        /// Draws dashes dashFill dp long separated by gaps dashBlank dp long. With the defaults at
        /// density 2 that is 8 px dashes and 2 px gaps. The path effect is cleared at the end so
        /// later helpers draw solid lines.
        /// </summary>
        protected void DrawDashLine(Canvas c, float fromX, float fromY, float toX, float toY, Color colour, float width = 0.5f, float dashBlank = 1.0f, float dashFill = 4.0f)
        {
            int blank = ResolutionHelper.ToPixel(dashBlank);
            int fill = ResolutionHelper.ToPixel(dashFill);

            paint.StrokeWidth = ResolutionHelper.ToPixel(width);
            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = colour;
            paint.SetPathEffect(new DashPathEffect(new float[] { fill, blank }, 0));

            var path = new Path();
            path.MoveTo(fromX, fromY);
            path.LineTo(toX, toY);
            c.DrawPath(path, paint);

            paint.SetPathEffect(null);
        }

        /// <summary>
        /// Math.Round rounds halves to the even neighbour by default, so 2.5 becomes 2 and 3.5
        /// becomes 4.
        /// </summary>
        protected static float RoundToNearestPixel(float pixels)
        {
            return (float)Math.Round(pixels);
        }

        /// <summary>
        /// The centre is in pixels, but radius and borderWidth are in dp. Fill and border use the
        /// same circle, so half of the border stroke lies outside the filled radius.
        /// </summary>
        protected void DrawCircleWithBorder(Canvas c, float cx, float cy, float radius, Color fillColour, Color borderColour, float borderWidth)
        {
            var pixelRadius = ResolutionHelper.ToPixel(radius);

            paint.SetStyle(Paint.Style.Fill);
            paint.Color = fillColour;
            c.DrawCircle(cx, cy, pixelRadius, paint);

            paint.StrokeWidth = ResolutionHelper.ToPixel(borderWidth);
            paint.SetStyle(Paint.Style.Stroke);
            paint.Color = borderColour;
            c.DrawCircle(cx, cy, pixelRadius, paint);
        }

        /// <summary>
        /// Draws at the canvas origin. Bitmap filtering and dithering switched on here stay on for
        /// every later use of the shared Paint.
        /// </summary>
        protected void DrawBitmap(Canvas c, Bitmap bitmap)
        {
            paint.FilterBitmap = true;
            paint.Dither = true;
            c.DrawBitmap(bitmap, 0, 0, paint);
        }

        /// <summary>
        /// left and top are in pixels while size is in dp. Example: size 10 at density 1.5 gives a
        /// 15 px square, since (int)(15.5) is 15.
        /// </summary>
        protected void DrawSquare(Canvas c, int left, int top, float size, Color fillColour)
        {
            var pixel = ResolutionHelper.ToPixel(size);
            var rect = new RectF(left, top, left + pixel, top + pixel);

            paint.SetStyle(Paint.Style.Fill);
            paint.Color = fillColour;
            c.DrawRect(rect, paint);
        }

        /// <summary>
        /// Fill-only circle; the radius is converted from dp and the centre is used as given.
        /// </summary>
        protected void DrawCircle(Canvas c, float cx, float cy, float radius, Color fillColour)
        {
            var pixelRadius = ResolutionHelper.ToPixel(radius);

            paint.SetStyle(Paint.Style.Fill);
            paint.Color = fillColour;
            c.DrawCircle(cx, cy, pixelRadius, paint);
        }
    }
}
