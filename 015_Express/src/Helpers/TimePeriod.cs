/*
 * Declares a two-value enum whose members are the lowercase am and pm.
 */
namespace Express.Helpers
{
    public enum TimePeriod
    {
        am,
        pm,
    }
}
