/*
 * Stores a find-office result in SQLite. The search address is a column, the coordinates are
 * serialized text, and the found offices are child rows of this record.
 */
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace Express.Services.Persistence.Impl.Models.Office
{
    public class SQLiteFindOfficeResponse : IFindOfficeResponse
    {
        public SQLiteFindOfficeResponse()
        {
            SQLiteOffices = new List<SQLiteOffice>();
        }

        /// <summary>
        /// Copies through the setters below, so each office becomes a new SQLiteOffice and the
        /// coordinates become a fresh Coordinates. Id stays 0 until the record is inserted.
        /// </summary>
        public SQLiteFindOfficeResponse(IFindOfficeResponse response)
        {
            Offices = response.Offices;
            Address = response.Address;
            Coordinates = response.Coordinates;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// SQLiteNetExtensions serializes CoordinatesValue into the CoordinatesBlobbed text column
        /// when the record is saved through its extension methods, and restores it on read.
        /// </summary>
        [TextBlob(nameof(CoordinatesBlobbed))]
        public Coordinates CoordinatesValue { get; set; }
        public string CoordinatesBlobbed { get; set; }

        [Ignore]
        public ICoordinates Coordinates
        {
            get => CoordinatesValue;
            // Copies latitude and longitude into a new Coordinates so that any ICoordinates
            // implementation can be stored. A null value throws here.
            set => CoordinatesValue = new Coordinates()
            {
                Latitude = value.Latitude,
                Longitude = value.Longitude,
            };
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SQLiteOffice> SQLiteOffices { get; set; }

        [Ignore]
        public IEnumerable<IOffice> Offices
        {
            get => SQLiteOffices;
            set => SQLiteOffices = value.Select(o => new SQLiteOffice(o)).ToList();
        }
    }
}
