// Stand-in for com.google.android.gms.maps.model.Marker: a marker on a GoogleMap stand-in (Remove takes it off the map).
namespace Android.Gms.Maps.Model
{
    public class Marker : Java.Lang.Object
    {
        internal System.Action<Marker> RemoveFromMap;
        /// <summary>
        /// The anchor is dropped, and ShowInfoWindow only sets a flag, while Android shows the
        /// window.
        /// </summary>
        internal Marker(MarkerOptions options) { Position = options.Position; Icon = options.Icon; Snippet = options.Snippet; Title = options.Title; ZIndex = options.ZIndex; }
        public LatLng Position { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public string Snippet { get; set; }
        public string Title { get; set; }
        public float ZIndex { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        public bool Visible { get; set; } = true;
        public void SetIcon(BitmapDescriptor icon) => Icon = icon;
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void Remove() => RemoveFromMap?.Invoke(this);
    }
}
