// Stand-in for com.google.maps.android.clustering.ClusterItem.
namespace Com.Google.Maps.Android.Clustering
{
    public interface IClusterItem : global::Android.Runtime.IJavaObject
    {
        global::Android.Gms.Maps.Model.LatLng Position { get; }
    }
}
