// Stand-in for com.google.maps.android.clustering.algo.NonHierarchicalDistanceBasedAlgorithm: the library's greedy
// clustering - items are projected to world points (256-unit Mercator), and each item not yet taken gathers every free
// item within MaxDistanceAtZoom (100 dp) / 2^zoom world units around it into one cluster at its position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Com.Google.Maps.Android.Clustering.Algo
{
    /// <summary>
    /// Nothing here ever adds to items, so Items and GetClusters stay empty, whereas the library
    /// class has addItem.
    /// </summary>
    public class NonHierarchicalDistanceBasedAlgorithm : Java.Lang.Object
    {
        const double WorldWidth = 256;
        readonly List<IClusterItem> items = new List<IClusterItem>();

        public int MaxDistanceBetweenClusteredItems { get; set; } = 100;

        public virtual void RemoveItem(IClusterItem item) { lock (items) items.Remove(item); }
        public virtual ICollection Items { get { lock (items) return items.ToList(); } }

        public virtual ICollection GetClusters(double zoom)
        {
            var span = MaxDistanceBetweenClusteredItems / Math.Pow(2, (int)zoom) / WorldWidth * WorldWidth;
            List<IClusterItem> all;
            lock (items) all = items.ToList();
            var points = all.ToDictionary(i => i, i => ToPoint(i.Position));
            var taken = new HashSet<IClusterItem>();
            var result = new List<ICluster>();
            foreach (var candidate in all)
            {
                if (taken.Contains(candidate)) continue;
                var p = points[candidate];
                var cluster = new StaticCluster(candidate.Position);
                foreach (var other in all)
                {
                    // A taken item stays in its first cluster, whereas the library moves it to a
                    // nearer cluster.
                    if (taken.Contains(other)) continue;
                    var q = points[other];
                    if (Math.Abs(q.x - p.x) <= span / 2 && Math.Abs(q.y - p.y) <= span / 2)
                    {
                        cluster.Add(other);
                        taken.Add(other);
                    }
                }
                result.Add(cluster);
            }
            return result;
        }

        static (double x, double y) ToPoint(global::Android.Gms.Maps.Model.LatLng latLng)
        {
            var x = latLng.Longitude / 360 + 0.5;
            var siny = Math.Sin(latLng.Latitude * Math.PI / 180);
            var y = 0.5 * Math.Log((1 + siny) / (1 - siny)) / -(2 * Math.PI) + 0.5;
            return (x * WorldWidth, y * WorldWidth);
        }
    }
}
