/*
 * Child row for one unsubmitted timesheet period of an assigned job, holding its start, end and
 * key. AssignedJobId refers to the owning SQLiteAssignedJob's Id. The copy constructor leaves it
 * at 0 along with Id, which AutoIncrement fills, and the parent's cascading insert sets the link.
 */
using System;
using IUnsubmittedTimesheet = Express.MobileApi.Dto.Interfaces.MyJobs.IUnsubmittedTimesheet;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteUnsubmittedTimesheet : IUnsubmittedTimesheet
    {
        public SQLiteUnsubmittedTimesheet()
        {
        }

        public SQLiteUnsubmittedTimesheet(IUnsubmittedTimesheet keyword)
        {
            PeriodStart = keyword.PeriodStart;
            PeriodEnd = keyword.PeriodEnd;
            Key = keyword.Key;
        }
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public string Key { get; set; }
        
        [ForeignKey(typeof(SQLiteAssignedJob))]
        public int AssignedJobId { get; set; }
    }
}
