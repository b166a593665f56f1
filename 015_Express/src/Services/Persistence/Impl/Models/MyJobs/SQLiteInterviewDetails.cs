/*
 * Child row for one ordered, titled section of an interview's details. InterviewWithDetailsId
 * points at the owning SQLiteInterviewWithDetails row and is filled when that parent is saved with
 * children. The copy constructor copies only the content, order and title.
 */
using Express.MobileApi.Dto.Interfaces.Interviews;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteInterviewDetails : IInterviewDetails
    {
        public SQLiteInterviewDetails()
        {
        }

        public SQLiteInterviewDetails(IInterviewDetails keyword)
        {
            Content = keyword.Content;
            Order = keyword.Order;
            Title = keyword.Title;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(SQLiteInterviewWithDetails))]
        public int InterviewWithDetailsId { get; set; }

        public string Content { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
    }
}
