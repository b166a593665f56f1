/*
 * Stores one sweepstake as a flat SQLite row, with each ISweepstake property in its own column.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.Settings
{
    public class SQLiteSweepstake : ISweepstake
    {
        public SQLiteSweepstake()
        {
        }
        /// <summary>
        /// Copies every ISweepstake property. Id is left at 0, so sqlite-net assigns the next
        /// autoincrement value on insert.
        /// </summary>
        public SQLiteSweepstake(ISweepstake sweepstakeResponse)
        {
            Icon = sweepstakeResponse.Icon;
            Title = sweepstakeResponse.Title;
            Teaser = sweepstakeResponse.Teaser;
            MessageBody = sweepstakeResponse.MessageBody;
            HourlyInterval = sweepstakeResponse.HourlyInterval;
            IsOn = sweepstakeResponse.IsOn;
            Url = sweepstakeResponse.Url;
        }
            
        /// <summary>
        /// A local key only: it is not part of ISweepstake and is not copied from the source.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Teaser { get; set; }
        public string MessageBody { get; set; }
        public int HourlyInterval { get; set; }
        public bool IsOn { get; set; }
        public string Url { get; set; }
    }
}
