// Stand-in for com.google.maps.android.clustering.Cluster: a position and the items gathered there.
using System.Collections;

namespace Com.Google.Maps.Android.Clustering
{
    public interface ICluster : global::Android.Runtime.IJavaObject
    {
        global::Android.Gms.Maps.Model.LatLng Position { get; }
        ICollection Items { get; }
        int Size { get; }
    }
}
