// Stand-in for com.google.android.gms.maps.CameraUpdate: where the camera goes (target, zoom if given).
namespace Android.Gms.Maps
{
    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Model.LatLng target, float? zoom) { Target = target; Zoom = zoom; }
        public Model.LatLng Target { get; }
        public float? Zoom { get; }
    }
}
