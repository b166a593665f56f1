/*
 * Groups an interview key and company with its content sections. The converter makes
 * Newtonsoft.Json create each IInterviewDetails entry as a concrete InterviewDetails.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.MyJobs
{
    public class InterviewWithDetails : IInterviewWithDetails
    {
        public string InterviewKey { get; set; }
        public string CompanyName { get; set; }

        [JsonConverter(typeof(InterfaceListTypeConverter<IInterviewDetails, InterviewDetails>))]
        public IEnumerable<IInterviewDetails> Details { get; set; }
    }
}
