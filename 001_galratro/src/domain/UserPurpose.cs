/*
 * Unknown is -1, so the zero default of UserPurpose is Self, not Unknown.
 */
namespace galratro.domain
{
    public enum UserPurpose
    {
        Unknown = -1,
        Self = 0,
        Family = 1,
        Hybird = 2,
        WEIGHT = 3,
        WeHealth = 4,
        sports = 5
    }
}
