/*
 * Carries the list of job ids sent to update the tracked jobs.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Mobile;

namespace Express.Models.Jobs
{
    public class MyJobsRequest : IUpdateTrackedJobsRequest
    {
        public List<int> JobIds { get; set; }
    }
}
