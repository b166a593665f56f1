/*
 * Exception layers numbered from 1, so UI is 1, CRASH is 6, and zero matches no member.
 */
namespace Express.Models.Enums
{
    public enum ExceptionLevel
    {
        UI = 1,
        VM,
        CORE,
        SERVICE,
        DB,
        CRASH
    }
}
