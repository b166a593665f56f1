/*
 * Carries two counts for today's office applications: the DailyLimit and how many AppliesLeft.
 */
using Express.MobileApi.Dto.Interfaces.Office;

namespace Express.Core.Models.Jobs
{
    public class OfficesAppliedTodayResponse : IOfficesAppliedToday
    {
        public int DailyLimit { get; set; }
        public int AppliesLeft { get; set; }
    }
}
