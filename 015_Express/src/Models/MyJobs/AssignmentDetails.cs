/*
 * Holds one content section of an assignment: a title, an icon, content text and an order number.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.Models.MyJobs
{
    public class AssignmentDetails : IAssignmentDetails
    {
        public string Title { get; set; }
        public int Order { get; set; }
        public string Icon { get; set; }
        public string Content { get; set; }
    }
}
