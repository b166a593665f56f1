// Stand-in for android.graphics.LinearGradient: keeps its line and colours.
namespace Android.Graphics
{
    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            X0 = x0; Y0 = y0; X1 = x1; Y1 = y1; Colors = new[] { color0, color1 }; Tile = tile;
        }
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
        {
            X0 = x0; Y0 = y0; X1 = x1; Y1 = y1; Colors = System.Array.ConvertAll(colors, c => new Color(c)); Positions = positions; Tile = tile;
        }
        public float X0 { get; } public float Y0 { get; } public float X1 { get; } public float Y1 { get; }
        public Color[] Colors { get; }
        public float[] Positions { get; }
        public TileMode Tile { get; }
    }
}
