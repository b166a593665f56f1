/*
 * Read-only interview summary; InterviewDate is nullable and may be absent.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.Interviews
{
    public interface IInterview
    {
        string CompanyName { get; }
        DateTime? InterviewDate { get; }
        string InterviewKey { get; }
    }
}
