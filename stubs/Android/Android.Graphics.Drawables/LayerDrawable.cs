// Stand-in for android.graphics.drawable.LayerDrawable: drawables stacked in layers, each with its insets (no drawing).
namespace Android.Graphics.Drawables
{
    public class LayerDrawable : Drawable
    {
        readonly Drawable[] layers;
        readonly int[][] insets;

        public LayerDrawable(Drawable[] layers)
        {
            this.layers = layers;
            insets = new int[layers.Length][];
            for (int i = 0; i < layers.Length; i++) insets[i] = new int[4];
        }

        public Drawable GetDrawable(int index) => layers[index];
        public void SetLayerInset(int index, int l, int t, int r, int b) => insets[index] = new[] { l, t, r, b };
    }
}
