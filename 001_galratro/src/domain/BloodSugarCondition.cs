/*
 * Blood sugar bands from Lower up to Higher, with Unknown last; Lower is the default.
 */
namespace galratro.domain
{
    public enum BloodSugarCondition
    {
        Lower,
        Normal,
        WarnHigher,
        Higher,
        Unknown
    }
}
