/*
 * Reads a week's timesheet summary by key and week start, defaulting to Auto. It also submits a
 * whole week and updates a single day, returning that day's details.
 */
using System;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface ITimesheetService
    {
        Task<Response<IWeekSummary>> GetTimesheetWeekSummary(string key, DateTime beginningOfWeek,
            CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response> SubmitTimesheetWeek(SubmitWeekParams parameters);

        Task<Response<IDayDetails>> UpdateTimesheetDay(UpdateDayParams parameters);
    }
}
