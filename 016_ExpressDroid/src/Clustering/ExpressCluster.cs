/*
 * Wraps a Cluster with a mutable Selected flag in a Java.Lang.Object.
 */
using Express.MapUtilities;
using Java.Lang;

namespace Express.Droid.Clustering
{
    public class ExpressCluster : Object
    {
        public bool Selected { get; set; }
        public Cluster Cluster { get; set; }

        public ExpressCluster(Cluster cluster) => Cluster = cluster;
    }
}
