// Stand-in for com.google.android.gms.maps.CameraUpdateFactory.
namespace Android.Gms.Maps
{
    public static class CameraUpdateFactory
    {
        /// <summary>
        /// This stub has only these two updates; the Maps SDK factory also offers zoom, scroll,
        /// bounds and camera-position updates.
        /// </summary>
        public static CameraUpdate NewLatLng(Model.LatLng latLng) => new CameraUpdate(latLng, null);
        public static CameraUpdate NewLatLngZoom(Model.LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }
}
