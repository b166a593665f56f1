/*
 * Sweepstake content: icon, title, teaser, message body and URL, with an on flag and an integer
 * hourly interval.
 */
using Express.MobileApi.Dto.Interfaces.Settings;

namespace Express.Models.Settings
{
    public class Sweepstake : ISweepstake
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Teaser { get; set; }
        public string MessageBody { get; set; }
        public int HourlyInterval { get; set; }
        public bool IsOn { get; set; }
        public string Url { get; set; }
    }
}
