/*
 * Why account setup was opened: setup, create, or applying for a job.
 */
namespace Express.ViewModels.Profile
{
    public enum SetupAccountCode
    {
        Setup,
        Create,
        ApplyForJob,
    }
}
