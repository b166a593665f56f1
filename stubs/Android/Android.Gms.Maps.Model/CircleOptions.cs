// Stand-in for com.google.android.gms.maps.model.CircleOptions.
namespace Android.Gms.Maps.Model
{
    public class CircleOptions : Java.Lang.Object
    {
        public bool IsVisible { get; private set; } = true;
        public CircleOptions Visible(bool visible) { IsVisible = visible; return this; }

        public LatLng Center { get; private set; }
        public double Radius { get; private set; }
        /// <summary>
        /// The stroke starts with zero width and colour here, while real options start at 10 pixels
        /// and black.
        /// </summary>
        public int StrokeColor { get; private set; }
        public float StrokeWidth { get; private set; }
        public int FillColor { get; private set; }
        public float ZIndex { get; private set; }
        public CircleOptions InvokeCenter(LatLng center) { Center = center; return this; }
        public CircleOptions InvokeRadius(double radius) { Radius = radius; return this; }
        public CircleOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public CircleOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
        public CircleOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
    }
}
