/*
 * One titled content block of an interview, positioned by Order.
 */
namespace Express.MobileApi.Dto.Interfaces.Interviews
{
    public interface IInterviewDetails
    {
        string Content { get; }
        int Order { get; }
        string Title { get; }
    }
}
