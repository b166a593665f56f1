/*
 * SQLite row model for one job, copied from an IJobResponse. The tracked status enum is stored as
 * an int. Coordinates and office are stored as text blobs. A separate auto-increment SQLiteId is
 * the primary key, so the copied job Id is an ordinary column.
 */
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Needs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Persistence.Impl.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Express.Core.Services.Persistence.Models.Jobs
{
    public class SQLiteJobResponse : IJobResponse, ISynchronized
    {
        public SQLiteJobResponse() { }

        /// <summary>
        /// JobOrderNumber and NeedSync are not copied, so they keep their defaults, null and false.
        /// </summary>
        public SQLiteJobResponse(IJobResponse job)
        {
            Id = job.Id;
            Title = job.Title;
            City = job.City;
            ShortDescription = job.ShortDescription;
            Pay = job.Pay;
            ExperienceInYears = job.ExperienceInYears;
            PostedAt = job.PostedAt;
            IsFilled = job.IsFilled;
            ExpireDate = job.ExpireDate;
            InterviewDate = job.InterviewDate;
            // Stores the enum's integer value. TrackedJobStatus converts it back when read.
            SQLiteJobStatus = (int)job.TrackedJobStatus;
            // These direct casts require the source to hold the concrete Coordinates and Office
            // classes, or they throw InvalidCastException. A null value passes through as null.
            CoordinatesValue = (Coordinates)job.Coordinates;
            OfficeValue = (Express.Models.Office.Office)job.Office;
            Score = job.Score;
            ContactEmail = job.ContactEmail;
        }

        /// <summary>
        /// Row key assigned by SQLite. The same job Id can appear in several rows, for example
        /// under different search results.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int SQLiteId { get; set; }


        /// <summary>
        /// Links the row to its parent SQLiteFindJobsResponse for the one-to-many relation.
        /// </summary>
        [ForeignKey(typeof(SQLiteFindJobsResponse))]
        public int JobsSearchResponseId { get; set; }
        
        public int Id { get; set; }

        public string Title { get; set; }

        public string City { get; set; }

        public string ShortDescription { get; set; }

        public string Pay { get; set; }

        public double ExperienceInYears { get; set; }

        public DateTime PostedAt { get; set; }

        public bool IsFilled { get; set; }

        public bool NeedSync { get; set; }

        public DateTime ExpireDate { get; set; }

        public DateTime InterviewDate { get; set; }

        /// <summary>
        /// Read-only view computed from SQLiteJobStatus. Change the status by setting
        /// SQLiteJobStatus.
        /// </summary>
        public TrackedJobStatus TrackedJobStatus { get { return (TrackedJobStatus)SQLiteJobStatus; } }

        public int SQLiteJobStatus { get; set; }

        /// <summary>
        /// Serialized into the CoordinatesBlobbed text column.
        /// </summary>
        [TextBlob("CoordinatesBlobbed")]
        public Coordinates CoordinatesValue { get; set; }
        public string CoordinatesBlobbed { get; set; }
        public ICoordinates Coordinates => CoordinatesValue;

        /// <summary>
        /// Serialized into the OfficeBlobbed text column.
        /// </summary>
        [TextBlob("OfficeBlobbed")]
        public Express.Models.Office.Office OfficeValue { get; set; }
        public string OfficeBlobbed { get; set; }
        public IOffice Office => OfficeValue;

        public string JobOrderNumber { get; set; }

        public double Score { get; set; }

        public string ContactEmail { get; set; }
    }
}
