// Stand-in for com.google.android.gms.maps.OnMapReadyCallback.
namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }
}
