/*
 * Body fat rating, Normal or Fat; Normal, being 0, is the default value.
 */
namespace galratro.domain
{
    public enum BodyFatCondition
    {
        Normal,
        Fat
    }
}
