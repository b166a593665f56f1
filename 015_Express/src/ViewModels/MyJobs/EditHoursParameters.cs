/*
 * Input for an edit-hours screen, with the time card, assigned job details, current day index and
 * current location coordinates all fixed at construction. Its properties have only getters, so a
 * new instance is needed for any other values. EditHoursRequestCode names the result returned for
 * this request.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;

namespace Express.ViewModels.MyJobs
{
    public class EditHoursParameters
    {
        public ITimeCard TimeCard { get; }
        public IAssignedDetailedJob JobDetails { get; }
        public int CurrentDayIndex { get; }
        public ICoordinates CurrentLocationCoordinates { get; }

        public EditHoursParameters(
            ITimeCard timeCard,
            IAssignedDetailedJob jobDetails, int currentDayIndex, 
            ICoordinates currentLocationCoordinates
            )
        {
            TimeCard = timeCard;
            JobDetails = jobDetails;
            CurrentDayIndex = currentDayIndex;
            CurrentLocationCoordinates = currentLocationCoordinates;
        }

        public static readonly string EditHoursRequestCode = "EditHoursRequestCode";
    }
}
