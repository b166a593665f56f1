/*
 * Job-search result payload: the searched point, radius and address details, plus the matching
 * jobs. Interface-typed properties carry Newtonsoft JsonConverter attributes that name the
 * concrete class (Coordinates, Distance, JobResponse) the converter uses for that property.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.Data;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Mobile;
using Newtonsoft.Json;

namespace Express.Core.Models.Jobs
{
    public class FindJobsResponse : IFindJobsResponse
    {
        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }
        [JsonConverter(typeof(InterfaceTypeConverter<Distance>))]
        public IDistance Distance { get; set; }
        public bool DistanceAdjusted { get; set; }
        public string Address { get; set; }
        public bool AmbiguousAddress { get; set; }
        public bool AllTypesOfJobs { get; set; }
        [JsonConverter(typeof(InterfaceTypeConverter<Distance>))]
        public IDistance MinRadius { get; set; }

        /// <summary>
        /// Each element of Jobs is handled as a JobResponse by the list converter, and MinRadius
        /// uses the same Distance converter as Distance.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IJobResponse, JobResponse>))]
        public IEnumerable<IJobResponse> Jobs { get; set; }
    }
}
