// Stand-in for com.google.android.gms.maps.model.VisibleRegion: the bounds the camera shows.
namespace Android.Gms.Maps.Model
{
    public class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLngBounds bounds) { LatLngBounds = bounds; }
        public LatLngBounds LatLngBounds { get; }
    }
}
