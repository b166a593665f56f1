/*
 * Explicit values 0 to 2 separate an ordinary failure from a forced one.
 */
namespace Express.Services.ContextualHelp
{
    public enum ProcessElementResult
    {
        Success = 0,
        Fail = 1,
        ForceFail = 2
    }
}
