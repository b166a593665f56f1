// Stand-in for com.google.android.gms.maps.model.LatLngBounds: the south-west and north-east corners.
namespace Android.Gms.Maps.Model
{
    public class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        /// <summary>
        /// This is a plain average, while the real class handles bounds that cross the 180°
        /// meridian.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
    }
}
