// Stand-in for com.google.android.gms.maps.model.MarkerOptions: what a new marker holds.
namespace Android.Gms.Maps.Model
{
    public class MarkerOptions : Java.Lang.Object
    {
        /// <summary>
        /// Position may stay null, and AddMarker here accepts that, while the real map throws.
        /// </summary>
        public LatLng Position { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public string Snippet { get; private set; }
        public string Title { get; private set; }
        public float ZIndex { get; private set; }
        public float AnchorU { get; private set; } = 0.5f;
        public float AnchorV { get; private set; } = 1f;
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
        public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
    }
}
