/*
 * Flat SQLite-net row that copies an interview's company name, date and key. It has no relations
 * or blobs. Id comes from AutoIncrement on insert, so the copy constructor leaves it at 0 and
 * repeated saves of the same interview create separate rows.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Interviews;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteInterview : IInterview
    {
        public SQLiteInterview()
        {
        }

        public SQLiteInterview(IInterview keyword)
        {
            CompanyName = keyword.CompanyName;
            InterviewDate = keyword.InterviewDate;
            InterviewKey = keyword.InterviewKey;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string CompanyName { get; set; }
        public DateTime? InterviewDate { get; set; }
        public string InterviewKey { get; set; }
    }
}
