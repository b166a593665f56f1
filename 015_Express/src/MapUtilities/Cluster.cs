/*
 * Holds one cluster: its id, center, member points and an animation route. IsUsed is true only
 * when the flag is set and a center exists, so a new cluster, whose center starts null, counts as
 * unused until CenterPosition is assigned.
 */
using System.Collections.Generic;

namespace Express.MapUtilities
{
    public class Cluster
    {
        private bool _isUsed;

        public Cluster(string id)
        {
            IsUsed = true;
            CenterPosition = null;
            Points = new List<ResponsePoint>();

            Id = id;

            AnimationRoute = new ClusterAnimationRoute();
        }

        public string Id { get; set; }
        public ClusterType ClusterType { get; set; }
        public ResponsePoint CenterPosition { get; set; }
        public List<ResponsePoint> Points { get; set; }
        public ClusterAnimationRoute AnimationRoute { get; set; }

        public bool IsUsed
        {
            get => _isUsed && CenterPosition != null;
            set => _isUsed = value;
        }
    }
}
