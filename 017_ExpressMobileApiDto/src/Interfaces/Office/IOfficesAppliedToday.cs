/*
 * Holds a DailyLimit and an AppliesLeft count, both settable integers.
 */
namespace Express.MobileApi.Dto.Interfaces.Office
{
    public interface IOfficesAppliedToday
    {
        int DailyLimit { get; set; }
        int AppliesLeft { get; set; }
    }
}
