/*
 * Stores a detailed assigned-job DTO as a SQLite-net row and exposes it again through the same
 * IAssignedDetailedJob interface. The copy constructor takes every field from the source job and
 * turns its coordinates into a concrete Coordinates value. It also wraps each day schedule and
 * each assignment detail in its own row type. Coordinates and required equipment are serialized by
 * SQLiteNetExtensions into the matching Blobbed text columns. The week schedule and assignment
 * details live in child tables joined through OneToMany relations that cascade on insert, read and
 * delete. The interface-typed collection properties are [Ignore]d and only convert to and from
 * those child lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Core.Services.Persistence.Models.Timesheet;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;
using IDaySchedule = Express.MobileApi.Dto.Interfaces.MyJobs.IDaySchedule;
using IAssignmentDetails = Express.MobileApi.Dto.Interfaces.MyJobs.IAssignmentDetails;
using IAssignedDetailedJob = Express.MobileApi.Dto.Interfaces.MyJobs.IAssignedDetailedJob;

namespace Express.Services.Persistence.Impl.Models.MyJobs
{
    public class SQLiteAssignedDetailedJob : IAssignedDetailedJob
    {
        /// <summary>
        /// SQLite-net needs this constructor: it creates an empty instance and then sets properties
        /// when it reads a row.
        /// </summary>
        public SQLiteAssignedDetailedJob()
        {
        }
        
        /// <summary>
        /// Copies field by field and leaves Id at 0, so AutoIncrement assigns it on insert. The
        /// last three assignments go through the wrapping setters below, so job.WeekSchedule and
        /// job.AssignmentDetails must not be null, or their foreach throws.
        /// </summary>
        public SQLiteAssignedDetailedJob(IAssignedDetailedJob job)
        {
            ClientName = job.ClientName;
            JobTitle = job.JobTitle;
            OfficePhone = job.OfficePhone;
            ShiftName = job.ShiftName;
            SupervisorName = job.SupervisorName;
            SupervisorTitle = job.SupervisorTitle;
            Key = job.Key;
            LocationCity = job.LocationCity;
            LocationState = job.LocationState;
            LocationPostCode = job.LocationPostCode;
            LocationAddressLine1 = job.LocationAddressLine1;
            LocationAddressLine2 = job.LocationAddressLine2;
            SiteCtlNum = job.SiteCtlNum;
            JobCtlNum = job.JobCtlNum;
            // When job.Coordinates is null, a fixed fallback latitude and longitude pair is stored
            // instead, so a cached detailed job always has non-null Coordinates.
            // SQLiteAssignedJob, by contrast, keeps a null.
            CoordinatesValue = new Coordinates
            {
                Latitude = job.Coordinates?.Latitude ?? 35.5051016,
                Longitude = job.Coordinates?.Longitude ?? -97.6944157,
            };

            PayRate = job.PayRate;
            ReportToName = job.ReportToName;
            ReportToPhone = job.ReportToPhone;
            ReportToTitle = job.ReportToTitle;
            AssignmentStart = job.AssignmentStart;
            AssignmentEnd = job.AssignmentEnd;
            Notes = job.Notes;
            ThisShiftDuration = job.ThisShiftDuration;
            RequiredEquipment = job.RequiredEquipment;
            IsTimeLoggingEnabled = job.IsTimeLoggingEnabled;

            WeekSchedule = job.WeekSchedule;
            AssignmentDetails = job.AssignmentDetails;
            OvertimePolicy = job.OvertimePolicy;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DateTime? AssignmentEnd { get; set; }
        public DateTime AssignmentStart { get; set; }
        public string ClientName { get; set; }

        /// <summary>
        /// This property is not a column itself. SQLiteNetExtensions serializes it to text in
        /// CoordinatesBlobbed when the row is written with children and rebuilds it on read. A
        /// plain SQLite-net read leaves it unset.
        /// </summary>
        [TextBlob(nameof(CoordinatesBlobbed))]
        public Coordinates CoordinatesValue { get; set; }

        public string CoordinatesBlobbed { get; set; }
        /// <summary>
        /// Read-only interface view of the blob value, so any change has to go through
        /// CoordinatesValue.
        /// </summary>
        public ICoordinates Coordinates => CoordinatesValue;
        /// <summary>
        /// Set by the constructor, and written back by SQLite-net when loading a row.
        /// </summary>
        public int JobCtlNum { get; set; }
        public string JobTitle { get; set; }
        public string Key { get; set; }
        public string LocationCity { get; set; }
        public string LocationPostCode { get; set; }
        public string LocationState { get; set; }
        public string LocationAddressLine1 { get; set; }
        public string LocationAddressLine2 { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Stored and restored like JobCtlNum.
        /// </summary>
        public int ThisShiftDuration { get; set; }
        public string OfficePhone { get; set; }
        public string PayRate { get; set; }

        /// <summary>
        /// Serialized as text into RequiredEquipmentBlobbed in the same way as the coordinates, so
        /// the whole list round-trips as one column value.
        /// </summary>
        [TextBlob(nameof(RequiredEquipmentBlobbed))]
        public IEnumerable<string> RequiredEquipment { get; set; }

        public string RequiredEquipmentBlobbed { get; set; }
        public string RulesBlobbed { get; set; }
        public string ShiftName { get; set; }
        /// <summary>
        /// Stored and restored like JobCtlNum.
        /// </summary>
        public int SiteCtlNum { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorTitle { get; set; }
        public bool IsTimeLoggingEnabled { get; set; }


        public string ReportToName { get; set; }
        public string ReportToPhone { get; set; }
        public string ReportToTitle { get; set; }

        /// <summary>
        /// Child rows for the week schedule. CascadeOperation.All makes the extension's
        /// insert-with-children, get-with-children and recursive delete include them.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteDaySchedule> SQLiteWeekSchedule { get; set; }

        [Ignore]
        public IEnumerable<IDaySchedule> WeekSchedule
        {
            // Builds a new list on every read, so adding to the result does not change the stored
            // schedule. The children must be loaded or assigned first, because Cast is called on
            // SQLiteWeekSchedule directly.
            get => SQLiteWeekSchedule.Cast<IDaySchedule>().ToList();
            set
            {
                // Assigning replaces the child list rather than appending to it. Each incoming
                // schedule is wrapped in a new SQLiteDaySchedule row object.
                SQLiteWeekSchedule = new List<SQLiteDaySchedule>();
                foreach (var item in value)
                {
                    SQLiteWeekSchedule.Add(new SQLiteDaySchedule(item));
                }
            }
        }

        /// <summary>
        /// Child rows for the assignment details, linked back through
        /// SQLiteAssignmentDetails.AssignedJobId and cascaded the same way as the week schedule.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteAssignmentDetails> SqLiteAssignmentDetails { get; set; }
        
        [Ignore]
        public IEnumerable<IAssignmentDetails> AssignmentDetails
        {
            // Like WeekSchedule, returns a fresh list and needs SqLiteAssignmentDetails to be
            // loaded or assigned before it is read.
            get => SqLiteAssignmentDetails.Cast<IAssignmentDetails>().ToList();
            set
            {
                // Replaces the whole child list, wrapping each detail in a new
                // SQLiteAssignmentDetails whose Id and AssignedJobId start at 0.
                SqLiteAssignmentDetails = new List<SQLiteAssignmentDetails>();
                foreach (var details in value)
                {
                    SqLiteAssignmentDetails.Add(new SQLiteAssignmentDetails(details));
                }
            }
        }

        public string OvertimePolicy { get; set; }
    }
}
