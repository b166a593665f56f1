/*
 * Lists the five outcomes returned by CheckLocationServices and by the callbacks passed to it.
 */
namespace Express.Interfaces
{
    public enum HandleLocationResult
    {
        Available,
        EnableServices,
        GrantPermission,
        ClockIn,
        Cancel,
    }
}
