/*
 * One time capture within a day: a required TimeIn, an optional TimeOut and its elapsed time. It
 * also has optional decimal latitude and longitude, missed-punch and delete flags, a CaptureType
 * and create and update audit fields. Lists of these sit in ExpressDailySummary.DailyTimeCaptures
 * and TimesheetDocument.DailyTimeCaptures.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class ExpressDailyTimeCapture : IExpressDailyTimeCapture
    {
        #region public properties

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime Day { get; set; }

        public decimal ElapsedTime { get; set; }

        public string Key { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public bool MarkedForDelete { get; set; }

        public bool MissedPunchIn { get; set; }

        public bool MissedPunchOut { get; set; }

        public int TimeCaptureID { get; set; }

        public DateTime TimeIn { get; set; }

        public DateTime? TimeOut { get; set; }

        public CaptureType Type { get; set; }

        public DateTime? UpdateDate { get; set; }

        public string UpdateUser { get; set; }

        #endregion public properties
    }
}
