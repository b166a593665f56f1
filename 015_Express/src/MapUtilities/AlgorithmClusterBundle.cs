/*
 * Groups map points into clusters in two passes. A greedy pass seeds a cluster from the first
 * point and from every later point whose box test fails against all existing centers. A second
 * pass moves each point into the bucket whose center is nearest by MathTool.Distance.
 * BaseBucketsLookup, keyed by each seed's dataset index, carries the clusters between the passes,
 * and BaseGetClusterResult returns those reporting IsUsed, sized by member count.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Serilog;

namespace Express.MapUtilities
{
    public class AlgorithmClusterBundle
    {
        /// <summary>
        /// A fresh instance per call is needed because the lookup is never cleared, so a second run
        /// on one instance would Add key "0" again and throw.
        /// </summary>
        public List<Cluster> RunMarkerClusterer(List<ResponsePoint> points, int bufferKm)
        {
            var markerClusterer = new MarkerClusterer(points);

            return markerClusterer.GetCluster(bufferKm);
        }

        public abstract class BaseClusterAlgorithm
        {
            public readonly Dictionary<string, Cluster> BaseBucketsLookup = new Dictionary<string, Cluster>();
            private ILogger _logger;
            /// <summary>
            /// Resolved lazily from the MvvmCross IoC container, which here happens only when the
            /// constructor meets a null or empty dataset.
            /// </summary>
            protected ILogger Logger
            {
                get
                {
                    if (_logger == null)
                    {
                        _logger = Mvx.IoCProvider.Resolve<ILogger>();
                    }

                    return _logger;
                }
            }
            public BaseClusterAlgorithm(List<ResponsePoint> dataset)
            {
                if (dataset == null || dataset.Count == 0)
                {
                    Logger.Information("Dataset for clustering is null or empty");
                }
                BaseDataset = dataset;
            }

            public List<ResponsePoint> BaseDataset { get; }

            public abstract List<Cluster> GetCluster(int bufferKm);

            public List<Cluster> BaseGetClusterResult()
            {
                var clusters = new List<Cluster>();
                foreach (var clustersValue in BaseBucketsLookup)
                {
                    var cluster = clustersValue.Value;
                    if (!cluster.IsUsed)
                    {
                        continue;
                    }
                    else
                    {
                        // The count is written onto the center, which is the seed ResponsePoint
                        // itself, so that dataset point carries the cluster size afterwards.
                        cluster.CenterPosition.Size = cluster.Points.Count;
                        clusters.Add(cluster);
                    }
                }

                return clusters;
            }

            public void BaseUpdatePointsByCentroid()
            {
                foreach (var bucketsValue in BaseBucketsLookup.Values)
                {
                    bucketsValue.Points.Clear();
                }

                foreach (var point in BaseDataset)
                {
                    var minDist = double.MaxValue;
                    var destKey = string.Empty;
                    // The strict comparison below means a tie keeps the first center met in key
                    // enumeration.
                    foreach (var key in BaseBucketsLookup.Keys)
                    {
                        var values = BaseBucketsLookup[key];
                        if (values.IsUsed)
                        {
                            var fromPoint = values.CenterPosition;
                            var distance = MathTool.Distance(point, fromPoint);

                            if (distance < minDist)
                            {
                                minDist = distance;
                                destKey = key;
                            }
                        }
                    }

                    BaseBucketsLookup[destKey].Points.Add(point);
                }
            }
        }

        public class MarkerClusterer : BaseClusterAlgorithm
        {
            /// <summary>
            /// Example: bufferKm 10 gives a box size of 0.2, and BoxWithin's half-box then accepts
            /// points within 0.1 of a center in both latitude and longitude.
            /// </summary>
            private const double BufferToClusterSizeFactor = 50d;

            private double _markerClustererSize = 2d;

            public MarkerClusterer(List<ResponsePoint> dataset) : base(dataset)
            {
            }

            public override List<Cluster> GetCluster(int bufferKm)
            {
                // Cannot be a multiplication, because the basic unit is a RADIUS not a DIAMETER.
                _markerClustererSize = bufferKm / BufferToClusterSizeFactor;
                return RunClusterAlgorithm();
            }

            private List<Cluster> RunClusterAlgorithm()
            {
                if (BaseDataset == null || BaseDataset.Count == 0)
                {
                    return new List<Cluster>();
                }

                var length = BaseDataset.Count;
                // first point
                var firstPoint = BaseDataset[0];
                var key = 0.ToString();
                var firstCluster = new Cluster(key) {
                    CenterPosition = firstPoint
                };

                BaseBucketsLookup.Add(key, firstCluster);

                // iterate through next points
                for (var i = 1; i < length; i++)
                {
                    // Only its count is read. The first center whose box holds the point ends the
                    // search, and an empty set makes the point a new seed keyed by its index i.
                    var idsNeedUpdate = new HashSet<string>();
                    var point = BaseDataset[i];

                    foreach (var cluster in BaseBucketsLookup.Values)
                    {
                        if (MathTool.BoxWithin(point, cluster.CenterPosition, _markerClustererSize))
                        {
                            idsNeedUpdate.Add(cluster.Id);
                            break;
                        }
                    }

                    if (idsNeedUpdate.Count == 0)
                    {
                        var clusterKey = i.ToString();
                        var cluster = new Cluster(clusterKey) {
                            CenterPosition = point
                        };
                        BaseBucketsLookup.Add(clusterKey, cluster);
                    }
                }

                // Membership is settled here by nearest center, so a point can end up in a
                // different cluster than the one whose box first held it.
                BaseUpdatePointsByCentroid();
                return BaseGetClusterResult();
            }
        }

        public static class MathTool
        {
            public static double Distance(ResponsePoint a, ResponsePoint b)
            {
                return StraightLineDistance(a.Latitude, a.Longitude, b.Latitude, b.Longitude);
            }

            /// <summary>
            /// Flat-earth approximation in kilometres: 69.1 miles per degree, longitude scaled by
            /// the cosine of the second latitude (57.3 degrees per radian), then miles times 1.609.
            /// Points 1 degree apart in latitude give about 111.2 km.
            /// </summary>
            private static double StraightLineDistance(double latitudeFirst, double longitudeFirst, double latitudeSecond, double longitudeSecond)
            {
                var ydistance = 69.1 * (latitudeFirst - latitudeSecond);
                var xdistance = 69.1 * (longitudeFirst - longitudeSecond) * Math.Cos(latitudeSecond / 57.3);

                return Math.Sqrt(ydistance * ydistance + xdistance * xdistance) * 1.609;
            }

            /// <summary>
            /// Both axes must pass. With boxSize 0.2 and a at (10, 20), b at (10.05, 19.95) is
            /// within and b at (10.15, 20) is not.
            /// </summary>
            public static bool BoxWithin(ResponsePoint a, ResponsePoint b, double boxSize)
            {
                var halfBox = boxSize / 2;
                var withinLat = a.Latitude - halfBox <= b.Latitude && a.Latitude + halfBox >= b.Latitude;
                var withinLong = a.Longitude - halfBox <= b.Longitude && a.Longitude + halfBox >= b.Longitude;

                return withinLat && withinLong;
            }
        }
    }
}
