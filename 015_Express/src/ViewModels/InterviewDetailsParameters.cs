/*
 * Holds an office together with a flag saying whether an interview can be scheduled.
 */
using Express.MobileApi.Dto.Interfaces.Office;

namespace Express.ViewModels
{
    public class InterviewDetailsParameters
    {
        public IOffice Office { get; set; }

        public bool CanScheduleInterview { get; set; }
    }
}
