/*
 * Holds one titled content section of an interview, with an order number for its place among the
 * sections.
 */
using Express.MobileApi.Dto.Interfaces.Interviews;

namespace Express.Models.MyJobs
{
    public class InterviewDetails : IInterviewDetails
    {
        public string Content { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public string InterviewKey { get; }
    }
}
