// Stand-in for com.google.android.gms.maps.model.CameraPosition: target and zoom of the map camera.
namespace Android.Gms.Maps.Model
{
    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public LatLng Target { get; }
        public float Zoom { get; }
    }
}
