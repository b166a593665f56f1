/*
 * Weight bands from Slim to Fat with Unknown last; Slim, being first, is the default.
 */
namespace galratro.domain
{
    public enum WeightCondition
    {
        Slim,
        Normal,
        OverWeight,
        Fat,
        Unknown
    }
}
