/*
 * Clusters items with the library's distance-based grouping, computed one zoom level further out
 * than the map shows.
 */
using Android.Runtime;
using Com.Google.Maps.Android.Clustering.Algo;

namespace Express.Droid.Clustering
{
    public class ClusterAlgorithm : NonHierarchicalDistanceBasedAlgorithm
    {
        [Register("MAX_DISTANCE_AT_ZOOM")] public const int MaxDistanceAtZoom = 100;
        public override System.Collections.ICollection GetClusters(double zoom)
        {
            return base.GetClusters(zoom - 1);
        }
    }
}
