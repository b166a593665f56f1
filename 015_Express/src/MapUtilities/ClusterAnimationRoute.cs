/*
 * Holds the start and end positions of a cluster's animation route.
 */
namespace Express.MapUtilities
{
    public class ClusterAnimationRoute
    {
        public ResponsePoint EndPosition { get; set; }
        public ResponsePoint StartPosition { get; set; }
    }
}
