/*
 * Get-only sweepstake content: icon, title, teaser, body and URL, plus an IsOn flag and an integer
 * HourlyInterval.
 */
namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface ISweepstake
    {
        string Icon { get; }

        string Title { get; }

        string Teaser { get; }

        string MessageBody { get; }

        int HourlyInterval { get; }

        bool IsOn { get; }

        string Url { get; }
    }
}
