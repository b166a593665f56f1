/*
 * Holds one legend entry: pixel positions for its color square and its label, plus the label text
 * and a color.
 */
using Android.Graphics;

namespace Zenvafen.Ralvolor.Droid.Controls.Chart
{
    public class LineAnnotation
    {
        public int IconX { get; set; }
        public int IconY { get; set; }
        public int LabelX { get; set; }
        public int LabelY { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
    }
}
