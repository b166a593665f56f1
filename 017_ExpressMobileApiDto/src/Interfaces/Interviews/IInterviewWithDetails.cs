/*
 * Interview keyed by InterviewKey, with the company name and an enumerable of IInterviewDetails
 * blocks.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Interviews
{
    public interface IInterviewWithDetails
    {
        string InterviewKey { get; }
        string CompanyName { get; }
        IEnumerable<IInterviewDetails> Details { get; }
    }
}
