/*
 * Stores an office record as a SQLite-net row keyed by its site control number and exposes it
 * again through IOffice. The copy constructor copies the scalar fields and casts coordinates and
 * images to their concrete types so SQLiteNetExtensions can serialize them into text blob columns.
 * It stores the tracked status enum as an int. The office can be a child of
 * SQLiteFindOfficeResponse through OfficesSearchResponseId, and it carries the NeedSync flag from
 * ISynchronized.
 */
using System;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Services.Persistence.Impl.Models.Office
{
    public class SQLiteOffice : IOffice, ISynchronized
    {
        public SQLiteOffice()
        {
        }

        public SQLiteOffice(IOffice office)
        {
            OfficeUrl = office.OfficeUrl;
            AddressLine1 = office.AddressLine1;
            AddressLine2 = office.AddressLine2;
            AddressLine3 = office.AddressLine3;
            CityName = office.CityName;
            EmailAddress = office.EmailAddress;
            OfficeName = office.OfficeName;
            OfficePhone = office.OfficePhone;
            PostalCode = office.PostalCode;
            SiteCtlNum = office.SiteCtlNum;
            StateAbbr = office.StateAbbr;
            StateName = office.StateName;
            OpeningHours = office.OpeningHours;

            // These are direct casts, not 'as'. office.Coordinates and office.Images must each be
            // null or the concrete Coordinates or OfficeImages type, otherwise an
            // InvalidCastException is thrown.
            CoordinatesValue = (Coordinates) office.Coordinates;
            PrimaryLanguage = office.PrimaryLanguage;
            JobsAvailableNumber = office.JobsAvailableNumber;
            // The status is stored as its int value, and TrackedOfficeStatus reads it back by
            // casting.
            SQLiteOfficeStatus = (int) office.TrackedOfficeStatus;
            ImagesValue = (OfficeImages) office.Images;
            AppliedAt = office.AppliedAt;
        }

        /// <summary>
        /// The key is caller-assigned with no AutoIncrement, giving one row per site. Saving the
        /// same SiteCtlNum twice needs an insert-or-replace, because a plain insert fails on the
        /// duplicate key.
        /// </summary>
        [PrimaryKey]
        public int SiteCtlNum { get; set; }

        /// <summary>
        /// Set by SQLiteNetExtensions to the owning search response's Id when that parent is stored
        /// with children. The copy constructor leaves it at 0.
        /// </summary>
        [ForeignKey(typeof(SQLiteFindOfficeResponse))]
        public int OfficesSearchResponseId { get; set; }

        public string OfficeUrl { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string CityName { get; set; }
        public string EmailAddress { get; set; }
        public string OfficeName { get; set; }
        public string OfficePhone { get; set; }
        public string PostalCode { get; set; }
        public string StateAbbr { get; set; }
        public string StateName { get; set; }
        public string OpeningHours { get; set; }
        public int JobsAvailableNumber { get; set; }

        [TextBlob(nameof(CoordinatesBlobbed))]
        public Coordinates CoordinatesValue { get; set; }

        public string CoordinatesBlobbed { get; set; }

        public ICoordinates Coordinates => CoordinatesValue;
        public PrimaryLanguage PrimaryLanguage { get; set; }

        /// <summary>
        /// Read-only, so the status can only change by writing SQLiteOfficeStatus.
        /// </summary>
        public TrackedOfficeStatus TrackedOfficeStatus
        {
            get => (TrackedOfficeStatus) SQLiteOfficeStatus;
        }

        public int SQLiteOfficeStatus { get; set; }

        [TextBlob(nameof(ImagesBlobbed))]
        public OfficeImages ImagesValue { get; set; }

        public string ImagesBlobbed { get; set; }
        public IOfficeImages Images => ImagesValue;
        public DateTime? AppliedAt { get; set; }

        /// <summary>
        /// The copy constructor does not set this flag, so a freshly copied office starts with
        /// NeedSync false.
        /// </summary>
        public bool NeedSync { get; set; }
    }
}
