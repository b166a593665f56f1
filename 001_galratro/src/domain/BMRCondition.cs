/*
 * Basal metabolic rate rating, Normal or Unknown; Normal, being 0, is the default.
 */
namespace galratro.domain
{
    public enum BMRCondition
    {
        Normal,
        Unknown
    }
}
