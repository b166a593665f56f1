/*
 * Muscle ratio rating, Normal or Unknown; Normal, being 0, is the default value.
 */
namespace galratro.domain
{
    public enum MuscleRatioCondition
    {
        Normal,
        Unknown
    }
}
