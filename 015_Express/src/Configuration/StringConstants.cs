/*
 * Shared named string constant; being const, it can be used in attributes and switch labels.
 */
namespace Express.Configuration
{
    public static class StringConstants
    {
        public const string Empty = "";
    }
}
