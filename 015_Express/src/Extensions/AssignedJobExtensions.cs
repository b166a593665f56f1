/*
 * Reports whether an assigned job has a next shift, judged only by whether ShiftStart has a value.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.Extensions
{
    public static class AssignedJobExtensions
    {
        public static bool HasNextShift(this IAssignedJob job) =>
            job.ShiftStart.HasValue;
    }
}
