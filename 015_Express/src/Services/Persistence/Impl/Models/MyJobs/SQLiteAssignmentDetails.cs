/*
 * Row for one titled, ordered content section of a detailed job, stored in its own table as a
 * child of SQLiteAssignedDetailedJob. AssignedJobId holds the parent's Id. SQLiteNetExtensions
 * sets it when the parent is inserted with children, so the copy constructor leaves both
 * AssignedJobId and Id at 0.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteAssignmentDetails : IAssignmentDetails
    {
        public SQLiteAssignmentDetails()
        {
        }

        public SQLiteAssignmentDetails(IAssignmentDetails details)
        {
            Title = details.Title;
            Order = details.Order;
            Icon = details.Icon;
            Content = details.Content;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SQLiteAssignedDetailedJob))]
        public int AssignedJobId { get; set; }

        public string Title { get; set; }
        public int Order { get; set; }
        public string Icon { get; set; }
        public string Content { get; set; }
    }
}
