/*
 * Rebuilds the SQLiteOffice table as migration 4. It reads the existing rows through a private
 * TemporarySQLiteOffice shape that matches the old columns, then drops the table and recreates it
 * from the current SQLiteOffice mapping. It then copies each row field by field and reinserts the
 * copies. All of this runs in one transaction, so an exception rolls back the whole rebuild.
 */
using System.Linq;
using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Persistence.Impl.Models.Office;
using SQLiteNetExtensions.Extensions;

namespace Express.Migrations
{
    /// <summary>
    /// The Migrator sorts migrations by this number and runs this one only after every migration
    /// with a lower number.
    /// </summary>
    [Migration(4)]
    public class NewPrimaryKeyToSqlOfficeMigration : BaseMigration
    {
        public override async Task ExecuteMigrationAsync()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                //We can't know what office was or was not persisted 
                var temporarySQLiteOffices = connection.Query<TemporarySQLiteOffice>("Select * from SQLiteOffice");

                // An empty table is left with its old schema; because the method returns normally,
                // the Migrator still records the migration as done.
                if (!temporarySQLiteOffices.Any())
                {
                    return;
                }

                // The drop comes only after the read; Query returns an in-memory list, so the old
                // rows survive it.
                connection.DropTable<SQLiteOffice>();
                
                var newSQLiteOffices = temporarySQLiteOffices
                    .Select(oldOffice => RemapSqlOffice(oldOffice))
                    .ToList();

                // The table is recreated from the current SQLiteOffice mapping before the remapped
                // rows are inserted into it.
                connection.CreateTable<SQLiteOffice>();
                connection.InsertAll(newSQLiteOffices);
            });
        }
        
        /// <summary>
        /// Copies each old column into a new SQLiteOffice except Id and OfficeId, whose old values
        /// are not carried over. NeedSync is reset to false on every copied row.
        /// </summary>
        private  SQLiteOffice RemapSqlOffice(TemporarySQLiteOffice oldOffice)
        {
            return new SQLiteOffice()
            {
                //Id is connected to the Objectbox Id and there is a chance to rebuild
                SiteCtlNum = oldOffice.SiteCtlNum,
                OfficesSearchResponseId = oldOffice.OfficesSearchResponseId,
                OfficeUrl = oldOffice.OfficeUrl,
                AddressLine1 = oldOffice.AddressLine1,
                AddressLine2 = oldOffice.AddressLine2,
                AddressLine3 = oldOffice.AddressLine3,
                CityName = oldOffice.CityName,
                EmailAddress = oldOffice.EmailAddress,
                OfficeName = oldOffice.OfficeName,
                OfficePhone = oldOffice.OfficePhone,
                PostalCode = oldOffice.PostalCode,
                StateAbbr = oldOffice.StateAbbr,
                StateName = oldOffice.StateName,
                OpeningHours = oldOffice.OpeningHours,
                JobsAvailableNumber = oldOffice.JobsAvailableNumber,
                CoordinatesValue = oldOffice.CoordinatesValue,
                CoordinatesBlobbed = oldOffice.CoordinatesBlobbed,
                PrimaryLanguage = oldOffice.PrimaryLanguage,
                SQLiteOfficeStatus = oldOffice.SQLiteOfficeStatus,
                NeedSync = false
            };
        }

        /// <summary>
        /// Mirrors the old SQLiteOffice columns so the raw SELECT can be read before the table is
        /// dropped; Query maps the columns to these properties by name.
        /// </summary>
        private class TemporarySQLiteOffice
        {
            public int Id { get; set; }

            public int OfficesSearchResponseId { get; set;  }

            public int OfficeId { get; set; }
            
            public string OfficeUrl { get; set; }

            public string AddressLine1 { get; set; }

            public string AddressLine2 { get; set; }

            public string AddressLine3 { get; set; }

            public string CityName { get; set; }

            public string EmailAddress { get; set; }

            public string OfficeName { get; set; }

            public string OfficePhone { get; set; }

            public string PostalCode { get; set; }

            public int SiteCtlNum { get; set; }

            public string StateAbbr { get; set; }

            public string StateName { get; set; }

            public string OpeningHours { get; set; }

            public int JobsAvailableNumber { get; set; }
            
            public Coordinates CoordinatesValue { get; set; }

            public string CoordinatesBlobbed { get; set; }

            public PrimaryLanguage PrimaryLanguage { get; set; }

            public int SQLiteOfficeStatus { get; set; }
        }
    }
}
