/*
 * One captured time span for a day, typed by CaptureType, with its elapsed time, flags for missed
 * punches and deletion, and audit fields.
 */
using System;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IExpressDailyTimeCapture
    {
        DateTime CreateDate { get; set; }
        string CreateUser { get; set; }
        DateTime Day { get; set; }
        decimal ElapsedTime { get; set; }
        string Key { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable decimals here, unlike the double values in
        /// ICoordinates.
        /// </summary>
        decimal? Latitude { get; set; }
        decimal? Longitude { get; set; }
        bool MarkedForDelete { get; set; }
        bool MissedPunchIn { get; set; }
        bool MissedPunchOut { get; set; }
        int TimeCaptureID { get; set; }
        DateTime TimeIn { get; set; }
        DateTime? TimeOut { get; set; }
        CaptureType Type { get; set; }
        DateTime? UpdateDate { get; set; }
        string UpdateUser { get; set; }
    }
}
