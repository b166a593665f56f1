/*
 * Stores one weekday's shift start and end as a SQLite row, linked by AssignedDetailedJobId to its
 * SQLiteAssignedDetailedJob.
 */
using System;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using SQLite;
using SQLiteNetExtensions.Attributes;
using SQLModel = Express.Services.Persistence.Impl.Models.MyJobs.SQLiteAssignedDetailedJob;

namespace Express.Core.Services.Persistence.Models.Timesheet
{
    public class SQLiteDaySchedule : IDaySchedule
    {
        public SQLiteDaySchedule()
        {
        }
        
        /// <summary>
        /// Copies only the day and the shift times. Id is assigned on insert, and the job link
        /// stays 0 until it is set.
        /// </summary>
        public SQLiteDaySchedule(IDaySchedule schedule)
        {
            Day = schedule.Day;
            ShiftStart = schedule.ShiftStart;
            ShiftEnd = schedule.ShiftEnd;
        }

        [ForeignKey(typeof(SQLModel))]
        public int AssignedDetailedJobId { get; set; }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DayOfWeek Day { get; set; }
        public DateTime ShiftStart { get; set; }
        public DateTime ShiftEnd { get; set; }
    }
}
