/*
 * Snapshot of a job search: a read-only Timestamp plus a settable location, keywords and search
 * mode.
 */
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Mobile;
using System;
using System.Collections.Generic;

namespace Express.Models
{
    public interface IJobSearchCriteria
    {
        /// <summary>
        /// Timestamp has no setter, so each implementation assigns it internally.
        /// </summary>
        DateTime Timestamp { get; }
        Location Location { get; set; }
        IEnumerable<IKeyword> Keywords { get; set; }
        SearchMode SearchMode { get; set; }
    }
}
