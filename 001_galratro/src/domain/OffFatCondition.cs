/*
 * Two-state rating, Normal or Unknown; Normal, being 0, is the default value.
 */
namespace galratro.domain
{
    public enum OffFatCondition
    {
        Normal,
        Unknown
    }
}
