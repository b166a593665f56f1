/*
 * Read-only record tying an office name and site number to a Pid, with Today and Tomorrow flags.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability
{
    public interface IDateAvailable
    {
        string OfficeName { get; }
        int SiteCtlNum { get; }
        int Pid { get; }
        bool Today { get; }
        bool Tomorrow { get; }
    }
}
