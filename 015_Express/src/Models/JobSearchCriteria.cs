/*
 * Job search input holding keywords, a search mode, a Location and a timestamp.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.Models.Shared;

namespace Express.Models
{
    public class JobSearchCriteria : IJobSearchCriteria
    {
        /// <summary>
        /// Only this constructor stamps Timestamp, using local DateTime.Now; the other two leave it
        /// at DateTime.MinValue. Location stays null here.
        /// </summary>
        public JobSearchCriteria()
        {
            Keywords = new List<Keyword>();
            Timestamp = DateTime.Now;
        }

        public JobSearchCriteria(Location location)
        {
            Location = location;
            Keywords = new List<Keyword>();
        }

        /// <summary>
        /// A null keywords argument is replaced with an empty list, so Keywords is non-null after
        /// any constructor.
        /// </summary>
        public JobSearchCriteria(IEnumerable<IKeyword> keywords, Location location)
        {
            Keywords = keywords ?? new List<Keyword>();
        
            Location = location;
        }
        
        public IEnumerable<IKeyword> Keywords { get; set; }
        public SearchMode SearchMode { get; set; }
        public Location Location { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
