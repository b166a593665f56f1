/*
 * One job listing of the kind FindJobsResponse.Jobs holds, with title, pay, location, office, key
 * dates and a tracking status. Coordinates and Office are interface-typed and use converters that
 * are given the concrete Coordinates and Office classes.
 */
using System;
using Newtonsoft.Json;
using Express.Services.Data;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.Core.Models.Jobs
{
    public class JobResponse : IJobResponse
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string City { get; set; }
        public string ShortDescription { get; set; }
        public string Pay { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<Office>))]
        public IOffice Office { get; set; }

        public string JobOrderNumber { get; set; }
        public double ExperienceInYears { get; set; }
        public bool IsFilled { get; set; }

        public TrackedJobStatus TrackedJobStatus { get; set; }

        /// <summary>
        /// PostedAt, ExpireDate and InterviewDate are non-nullable, so a value that is never set
        /// reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime PostedAt { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime InterviewDate { get; set; }

        /// <summary>
        /// JsonIgnore keeps PinId out of Newtonsoft serialization in both directions, so it is
        /// neither read from nor written to the JSON.
        /// </summary>
        [JsonIgnore]
        public int PinId { get; set; }
        public double Score { get; set; }
        public string ContactEmail { get; set; }
    }
}
