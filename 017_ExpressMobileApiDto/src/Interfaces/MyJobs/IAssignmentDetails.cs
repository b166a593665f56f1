/*
 * One titled content section with an icon, positioned by its Order value.
 */
namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IAssignmentDetails
    {
        string Title { get; set; }
        int Order { get; set; }
        string Icon { get; set; }
        string Content { get; set; }
    }
}
