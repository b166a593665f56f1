/*
 * Where a login began: preferences, applying for a job, or applying to an office.
 */
namespace Express.ViewModels
{
    public enum LoginSource
    {
        Preferences,
        Applying,
        ApplyingToOffice
    }
}
