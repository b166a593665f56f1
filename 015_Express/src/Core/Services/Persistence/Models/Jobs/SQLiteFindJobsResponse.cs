/*
 * SQLite row model for a job search result, built by copying an IFindJobsResponse. Coordinates are
 * stored as a text blob. Jobs are kept as child SQLiteJobResponse rows through a cascading
 * one-to-many relation. The interface members Coordinates and Jobs are read-only views over the
 * stored properties.
 */
using System.Collections.Generic;
using System.Linq;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Jobs
{
    public class SQLiteFindJobsResponse : IFindJobsResponse
    {
        /// <summary>
        /// Starts with an empty job list, so Jobs never fails on a null list for a freshly created
        /// instance.
        /// </summary>
        public SQLiteFindJobsResponse() => SQLiteJobs = new List<SQLiteJobResponse>();
        public SQLiteFindJobsResponse(IFindJobsResponse response)
        {
            SQLiteJobs = new List<SQLiteJobResponse>();

            Address = response.Address;
            AllTypesOfJobs = response.AllTypesOfJobs;
            AmbiguousAddress = response.AmbiguousAddress;
            DistanceAdjusted = response.DistanceAdjusted;
            // Copies the coordinate values instead of keeping the source object. A missing value
            // is replaced by the values from CoordinatesHelper.NoCoordinates, so CoordinatesValue
            // is never null after this constructor.
            if (response.Coordinates != null)
            {
                CoordinatesValue = new Coordinates
                {
                    Latitude = response.Coordinates.Latitude,
                    Longitude = response.Coordinates.Longitude
                };
            }
            else
            {
                var noCoordinates = CoordinatesHelper.NoCoordinates();
                CoordinatesValue = new Coordinates
                {
                    Latitude = noCoordinates.Latitude,
                    Longitude = noCoordinates.Longitude
                };
            }

            // response.Jobs must not be null. Each job is copied into a new SQLiteJobResponse
            // child row.
            foreach (var job in response.Jobs) SQLiteJobs.Add(new SQLiteJobResponse(job));
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public bool DistanceAdjusted { get; set; }

        public string Address { get; set; }

        public bool AmbiguousAddress { get; set; }

        public bool AllTypesOfJobs { get; set; }

        /// <summary>
        /// SQLiteNetExtensions serializes CoordinatesValue into the CoordinatesBlobbed text column.
        /// That string property must exist, because it is the column that is actually stored.
        /// </summary>
        [TextBlob("CoordinatesBlobbed")]
        public Coordinates CoordinatesValue { get; set; }
        public string CoordinatesBlobbed { get; set; }
        public ICoordinates Coordinates => CoordinatesValue;

        /// <summary>
        /// With cascade All, the extension's WithChildren operations also save, load and delete the
        /// job rows. Those rows point back through SQLiteJobResponse.JobsSearchResponseId.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteJobResponse> SQLiteJobs {
            get;
            set;
        }

        /// <summary>
        /// Builds a new list on every read, so changes to the returned list do not affect
        /// SQLiteJobs.
        /// </summary>
        public IEnumerable<IJobResponse> Jobs => SQLiteJobs.Cast<IJobResponse>().ToList();
    }
}
