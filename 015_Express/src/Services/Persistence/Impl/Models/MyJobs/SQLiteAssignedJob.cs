/*
 * Stores a summary assigned-job DTO as a SQLite-net row and exposes it again through IAssignedJob.
 * The copy constructor copies the scalar fields and stores the job type as an int and the
 * coordinates as a text blob. It also turns unsubmitted timesheets into child rows linked by
 * SQLiteUnsubmittedTimesheet.AssignedJobId. The Type, Coordinates and UnsubmittedTimesheets
 * interface properties are views computed from those stored columns and child rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Core.Extensions;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using IAssignedJob = Express.MobileApi.Dto.Interfaces.MyJobs.IAssignedJob;
using IUnsubmittedTimesheet = Express.MobileApi.Dto.Interfaces.MyJobs.IUnsubmittedTimesheet;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteAssignedJob : IAssignedJob
    {
        public SQLiteAssignedJob()
        {
        }

        public SQLiteAssignedJob(IAssignedJob job)
        {
            AssignmentStart = job.AssignmentStart;
            AssignmentEnd = job.AssignmentEnd;
            ClientName = job.ClientName;
            JobTitle = job.JobTitle;
            LocationCity = job.LocationCity;
            LocationState = job.LocationState;
            // Unlike the detailed job, missing coordinates stay null here instead of being
            // replaced by a fallback.
            CoordinatesValue = GetCoordinatesValue(job.Coordinates);
            PayRate = job.PayRate;
            ShiftName = job.ShiftName;
            ShiftStart = job.ShiftStart;
            ShiftEnd = job.ShiftEnd;
            // MyJobType is kept as its integer value in TypeValue, and Type casts it back. An int
            // with no matching enum member still round-trips as that number.
            TypeValue = (int) job.Type;
            IsTimeLoggingEnabled = job.IsTimeLoggingEnabled;
            Key = job.Key;
            OvertimePolicy = job.OvertimePolicy;
            // A null collection becomes an empty list, so the setter's Select is never given null.
            // The result is zero child rows.
            UnsubmittedTimesheets = job.UnsubmittedTimesheets ?? new List<IUnsubmittedTimesheet>();
            OfficePhone = job.OfficePhone;
        }


        /// <summary>
        /// Returns null for null input. Otherwise it copies both values into a new concrete
        /// Coordinates, which is the type the TextBlob column serializes.
        /// </summary>
        private Coordinates GetCoordinatesValue(ICoordinates coordinates)
        {
            if (coordinates == null)
                return null;
            return new Coordinates
            {
                Latitude = coordinates.Latitude,
                Longitude = coordinates.Longitude
            };
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime AssignmentStart { get; set; }
        public DateTime? AssignmentEnd { get; set; }
        public string ClientName { get; set; }

        [TextBlob(nameof(CoordinatesBlobbed))]
        public Coordinates CoordinatesValue { get; set; }

        public string CoordinatesBlobbed { get; set; }
        public ICoordinates Coordinates => CoordinatesValue;

        public string JobTitle { get; set; }
        public string LocationCity { get; set; }
        public string LocationState { get; set; }
        public string PayRate { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public string ShiftName { get; set; }
        public DateTime? ShiftStart { get; set; }
        public int TypeValue { get; set; }
        
        public MyJobType Type => (MyJobType) TypeValue;
        
        public bool IsTimeLoggingEnabled { get; set; }
        public string Key { get; set; }
        public string OvertimePolicy { get; set; }

        public string OfficePhone { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteUnsubmittedTimesheet> SQLiteUnsubmittedTimesheets { get; set; }

        [Ignore]
        public IEnumerable<IUnsubmittedTimesheet> UnsubmittedTimesheets
        {
            // Returns the child list itself, which is null after a read that did not load
            // children. HasUnsubmittedTimesheets checks for that case.
            get => SQLiteUnsubmittedTimesheets;
            // Wraps each incoming timesheet in a new SQLiteUnsubmittedTimesheet row and replaces
            // any earlier children.
            set => SQLiteUnsubmittedTimesheets = value.Select(k => new SQLiteUnsubmittedTimesheet(k)).ToList();
        }

        [Ignore]
        public bool HasUnsubmittedTimesheets => UnsubmittedTimesheets != null && UnsubmittedTimesheets.Any();
    }
}
