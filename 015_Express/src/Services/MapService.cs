/*
 * Groups search results into map clusters, using a radius taken from the visible map span. Each
 * new cluster is then labelled against the previous run's clusters, so the map can create, update,
 * animate or remove markers. The previous result is kept in _oldClusters and replaced on every
 * successful call, so each call depends on the one before. RestartClusteringService clears that
 * state so the next result is treated as entirely new. Old clusters that merge into a new cluster
 * are added to the returned list marked ToDestroy, with an animation route toward the cluster that
 * took them in.
 */
namespace Express.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Express.Interfaces;
    using Express.MapUtilities;
    using Express.ViewModels.Search;
    using Serilog;

    /// <inheritdoc />
    public class MapService : IMapService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the previous returned list, including the ToDestroy clusters that were appended to
        /// it. Those are dropped at the start of the next update.
        /// </summary>
        private List<Cluster> _oldClusters;
        private const int RadiusDivider = 3;
        private readonly AlgorithmClusterBundle _algorithmClusterBundle;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public MapService(ILogger logger)
        {
            _logger = logger;
            _algorithmClusterBundle = new AlgorithmClusterBundle();
            _oldClusters = new List<Cluster>();
        }

        /// <inheritdoc />
        public List<Cluster> GetMarkerClusterer(IList<ISearchResponseViewModel> points, double mapRegionSpanInKm)
        {
            try
            {
                // The cast applies to the span before the division, so this is integer division. A
                // span of 10.9 km becomes 10 / 3 = 3, and any span under 3 km gives a radius of 0.
                var clusterRadius = (int)mapRegionSpanInKm / RadiusDivider;
                var responsePoints = points.Select(
                    pointOnMap => new ResponsePoint(pointOnMap.Coordinates.Latitude, pointOnMap.Coordinates.Longitude, pointOnMap)).ToList();
                var newClusters = _algorithmClusterBundle.RunMarkerClusterer(responsePoints, clusterRadius);

                UpdateMarkerClusterer(newClusters);
                return newClusters;
            }
            catch (Exception ex)
            {
                // Logged at information level, and an empty list is returned instead of throwing.
                _logger.Information("Error occured while updating clusters: " + ex.Message);
                return new List<Cluster>();
            }
        }

        private void UpdateMarkerClusterer(List<Cluster> newClusters)
        {
            PreventIdDuplications(newClusters);

            // On the first run or after a restart, every cluster is created with no animation.
            if (!_oldClusters.Any())
            {
                foreach (var newCluster in newClusters)
                {
                    newCluster.ClusterType = ClusterType.ToCreate;
                }
            }
            else
            {
                // Clusters marked ToDestroy last time were only kept so their removal could be
                // animated, so they are removed before matching.
                CleanOldClustersFromDestroyed();

                foreach (var newCluster in newClusters)
                {
                    // An exact centre match keeps the old id. Otherwise the cluster may be
                    // animated from an old cluster, and if not, its type stays as the algorithm
                    // set it.
                    if (!UpdateCluster(newCluster))
                    {
                        SetClusterToCreateAndAddAnimationRoute(newCluster);
                    }
                }

                // Only old clusters whose centre now lies inside a different new cluster are
                // returned for destruction; the rest are not added to the returned list.
                foreach (var oldCluster in _oldClusters)
                {
                    var clusterToDestroy = SetClusterToDestroyAndAddAnimationRoute(oldCluster, newClusters);

                    if (clusterToDestroy != null)
                    {
                        newClusters.Add(clusterToDestroy);
                    }
                }
            }

            _oldClusters = newClusters;
        }

        /// <summary>
        /// Any new id that collides with an old id gets a fresh Guid. This runs before
        /// UpdateCluster, which may copy an old id back onto a cluster at the same centre.
        /// </summary>
        private void PreventIdDuplications(List<Cluster> clusters)
        {
            // Prevent id duplication
            foreach (var cluster in clusters)
            {
                if (_oldClusters.Any(x => x.Id == cluster.Id))
                {
                    cluster.Id = Guid.NewGuid().ToString();
                }
            }
        }

        private bool UpdateCluster(Cluster newCluster)
        {
            var clusterToUpdate = _oldClusters.FirstOrDefault(x => x.CenterPosition.Equals(newCluster.CenterPosition));

            if (clusterToUpdate != null)
            {
                newCluster.Id = clusterToUpdate.Id;
                newCluster.ClusterType = ClusterType.NeedUpdate;
                return true;
            }

            return false;
        }

        private void SetClusterToCreateAndAddAnimationRoute(Cluster newCluster)
        {
            // This is a split: an old cluster held a point at the new centre but had a different
            // centre, so the new cluster animates out from that old centre.
            var clusterToMove = _oldClusters.FirstOrDefault(
                cluster => cluster.Points.Any(point => point.Equals(newCluster.CenterPosition)) &&
                !cluster.CenterPosition.Equals(newCluster.CenterPosition));

            if (clusterToMove != null)
            {
                newCluster.ClusterType = ClusterType.ToCreateWithAnimation;
                newCluster.AnimationRoute.StartPosition = clusterToMove.CenterPosition;
                newCluster.AnimationRoute.EndPosition = newCluster.CenterPosition;
            }
        }

        private Cluster SetClusterToDestroyAndAddAnimationRoute(Cluster oldCluster, List<Cluster> newClusters)
        {
            // This is a merge: the old centre is a point of a new cluster with a different centre,
            // so the old cluster animates into that cluster.
            var clusterToMove = newClusters.FirstOrDefault(
                cluster => cluster.Points.Any(point => point.Equals(oldCluster.CenterPosition)) &&
                !cluster.CenterPosition.Equals(oldCluster.CenterPosition));

            if (clusterToMove != null)
            {
                oldCluster.ClusterType = ClusterType.ToDestroy;
                oldCluster.AnimationRoute.StartPosition = oldCluster.CenterPosition;
                oldCluster.AnimationRoute.EndPosition = clusterToMove.CenterPosition;
                return oldCluster;
            }

            return null;
        }

        private void CleanOldClustersFromDestroyed()
        {
            _oldClusters.RemoveAll(x => x.ClusterType == ClusterType.ToDestroy);
        }

        /// <inheritdoc />
        public void RestartClusteringService()
        {
            _oldClusters.Clear();
        }
    }
}
