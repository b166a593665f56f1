/*
 * Holds an interview summary: company, key and an optional date, which is null when no date is
 * set.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Interviews;

namespace Express.Models.MyJobs
{
    public class Interview : IInterview
    {
        public string CompanyName { get; set; }
        public DateTime? InterviewDate { get; set; }
        public string InterviewKey { get; set; }
    }
}
