/*
 * A minimal result type holding only a success flag, which defaults to false.
 */
namespace Express.Messages.Parameters
{
    public class BaseResult
    {
        public bool IsSuccess { get; set; }
    }
}
