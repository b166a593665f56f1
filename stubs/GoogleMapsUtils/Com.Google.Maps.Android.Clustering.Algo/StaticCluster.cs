// Stand-in for com.google.maps.android.clustering.algo.StaticCluster.
using System.Collections;
using System.Collections.Generic;

namespace Com.Google.Maps.Android.Clustering.Algo
{
    /// <summary>
    /// Add returns nothing here, whereas the library's add returns a boolean.
    /// </summary>
    public class StaticCluster : Java.Lang.Object, ICluster
    {
        readonly List<IClusterItem> items = new List<IClusterItem>();
        public StaticCluster(global::Android.Gms.Maps.Model.LatLng center) { Position = center; }
        public global::Android.Gms.Maps.Model.LatLng Position { get; }
        public ICollection Items => items;
        public int Size => items.Count;
        public void Add(IClusterItem item) => items.Add(item);
    }
}
