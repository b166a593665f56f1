/*
 * Read-only job listing with location, pay text, tracking status, office and score. ExpireDate,
 * InterviewDate and PostedAt are non-nullable DateTime values, so a missing date can only appear
 * as a default value, unlike the nullable date in IInterview.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.MobileApi.Dto.Interfaces.Jobs
{
    public interface IJobResponse
    {
        int Id { get;}
        string Title { get; }
        string City { get; }
        string ShortDescription { get; }
        string Pay { get; }
        ICoordinates Coordinates { get; }
        double ExperienceInYears { get; }
        bool IsFilled { get; }
        TrackedJobStatus TrackedJobStatus { get; }
        DateTime ExpireDate { get; }
        DateTime InterviewDate { get; }
        DateTime PostedAt { get; }
        Office.IOffice Office { get; }
        string JobOrderNumber { get; }
        double Score { get; }
        string ContactEmail { get; }
    }
}
