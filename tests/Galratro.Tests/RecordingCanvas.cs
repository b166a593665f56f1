using System;
using System.Collections.Generic;
using galratro.application;

namespace Galratro.Tests
{
    /// <summary>
    /// The test's own ICanvas (005 has AndroidCanvasHelper): it draws nothing and records each call.
    /// </summary>
    public class RecordingCanvas : ICanvas
    {
        public List<string> Calls = new List<string>();
        public float width { get; set; } = 320;
        public float height { get; set; } = 200;
        public void setStroke(string colorCode, float width, string capType) { Calls.Add("stroke " + colorCode); }
        public void setStroke(string colorCode, float width, float[] intervals) { Calls.Add("stroke " + colorCode); }
        public void setStroke(string colorCode, float width, float[] intervals = null, string capType = "Butt") { Calls.Add("stroke " + colorCode); }
        public void setFill(string colorCode, float alpha = 1) { Calls.Add("fill " + colorCode); }
        public void setBackgroundColor(string colorCode) { }
        public void drawLine(Point start, Point end) { Calls.Add("line"); }
        public void drawRect(Point start, Point end) { Calls.Add("rect"); }
        public void drawPath(IList<Point> points) { Calls.Add("path " + points.Count); }
        public void drawArc(Point center, float radius, float startAngle, float sweepAngle) { Calls.Add("arc"); }
        public void drawCircle(Point center, float radius) { Calls.Add("circle"); }
        public void drawText(string text, Point position, string colorCode, float fontSize, bool isBold = false) { Calls.Add("text " + text); }
        public void drawText(string text, Point position, string colorCode, float fontSize, string typeFace) { Calls.Add("text " + text); }
        public void drawImage(Point position, object image, bool SrcAtop = false) { }
        public void fillRect(Point start, Point end, float radius = 0) { Calls.Add("fillRect"); }
        public void fillPath(IList<Point> points) { Calls.Add("fillPath " + points.Count); }
        public void fillCircle(Point center, float radius) { Calls.Add("fillCircle"); }
        public Size getTextSize(string text, float fontSize) { return new Size { width = text.Length * fontSize / 2, height = fontSize }; }
        public Size getImageSize(object image, bool scalable = false) { return new Size(); }
        public void moveToDraw(float x, float y, Action handler) { handler(); }
        public void rotateToDraw(float degress, float x, float y, Action handler) { handler(); }
        public void clicpCircle(Point center, float radius, Action handler) { handler(); }
        public object getImageWithGradient(object image, string[] colors) { return image; }
        public object getImageWithColor(object image, string color) { return image; }
        public void drawing(Action handler) { handler(); }
        public void combinedImage(Action handler) { handler(); }
    }
}
