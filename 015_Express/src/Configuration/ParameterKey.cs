/*
 * Key names for parameters about applying to jobs or offices.
 */
namespace Express.Configuration
{
    public static class ParameterKey
    {
        public const string ApplyingForJobs = "ApplyingForJobs";
        public const string ApplyingToOffices = "ApplyingToOffices";
    }
}
