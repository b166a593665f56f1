/*
 * Stores an interview together with its detail sections. The interview key and company name are
 * columns, and the sections are SQLiteInterviewDetails child rows cascaded through a OneToMany
 * relation. Details is an [Ignore]d interface view, and setting it wraps each incoming item in a
 * new row object.
 */
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Interviews;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteInterviewWithDetails : IInterviewWithDetails
    {
        public SQLiteInterviewWithDetails()
        {
        }

        public SQLiteInterviewWithDetails(IInterviewWithDetails details)
        {
            InterviewKey = details.InterviewKey;
            CompanyName = details.CompanyName;
            // Null details become an empty list, so the setter's Select never receives null.
            Details = details.Details ?? new List<IInterviewDetails>();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string InterviewKey { get; set; }
        public string CompanyName { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteInterviewDetails> SQLiteDetails { get; set; }

        [Ignore]
        public IEnumerable<IInterviewDetails> Details
        {
            // Returns the child list itself, which stays null when a row is read without its
            // children.
            get => SQLiteDetails;
            set => SQLiteDetails = value.Select(k => new SQLiteInterviewDetails(k)).ToList();
        }
        [Ignore]
        public bool HasDetails => Details != null && Details.Any();
    }
}
