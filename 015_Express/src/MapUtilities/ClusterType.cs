/*
 * Update decision for a map cluster: no change, update, create, animated create or destroy.
 */
namespace Express.MapUtilities
{
    public enum ClusterType
    {
        NoChanges,
        NeedUpdate,
        ToCreate,
        ToCreateWithAnimation,
        ToDestroy
    }
}
