/*
 * Rebuilds the SQLiteWorkHistory table so that FromDate and ToDate hold the values produced by
 * TimeHelpers.MonthYearDateFormat instead of raw DateTime values. ExecuteMigrationAsync reads
 * every existing row through SQLiteTemporaryWorkHistory, whose date columns are still DateTime. It
 * then drops the table, recreates it from the current SQLiteWorkHistory definition and reinserts
 * the rows converted by WorkHistoryMapper. All of these steps run inside one transaction callback
 * on the connection from GetConnection. An empty table is left untouched.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.Mappers;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Persistence.Impl.Models.Profile;
using Express.Services.Persistence.Impl.SQLite;
using SQLite;

using static Express.Helpers.TimeHelpers;

namespace Express.Migrations
{
    [Migration(1)]
    public class OffceHistoryDateTimeToStringMigration : BaseMigration
    {
        /// <summary>
        /// Mirrors the row layout from before the migration, so the query can read FromDate and
        /// ToDate as the DateTime values already stored. The interface-typed CompanyCountry and
        /// CompanyState only expose the Value properties and hold no data of their own.
        /// </summary>
        public class SQLiteTemporaryWorkHistory
        {
            public int Id { get; set; }
            public string CompanyName { get; set; }
            public string CompanyCity { get; set; }
            public Country CompanyCountryValue { get; set; }
            public string CompanyCountryBlobbed { get; set; }
            public ICountry CompanyCountry => CompanyCountryValue;
            public State CompanyStateValue { get; set; }
            public string CompanyStateBlobbed { get; set; }
            public IState CompanyState => CompanyStateValue;
            public string CompanyPhone { get; set; }
            public string CompanyProductsServices { get; set; }
            public DateTime FromDate { get; set; }
            /// <summary>
            /// Nullable, because a stored row may have no end date; WorkHistoryMapper carries that
            /// null through instead of formatting it.
            /// </summary>
            public DateTime? ToDate { get; set; }
            public string StartingJobTitle { get; set; }
            public string EndingJobTitle { get; set; }
            public string StartingJobPay { get; set; }
            public string EndingJobPay { get; set; }
            public string TimeInLastPosition { get; set; }
            public string Duties { get; set; }
            public string ReasonForLeaving { get; set; }
            public string SupervisorName { get; set; }
            public string SupervisorTitle { get; set; }
            public bool ContactAllowance { get; set; }
        }

        public override async Task ExecuteMigrationAsync()
        {
            // Comes from BaseMigration.
            var connection = await GetConnection();

            // Query, drop, create and insert share one transaction, so the table is never left
            // dropped without its rows being written back in the same unit of work.
            await connection.RunInTransactionAsync(connect =>
            {
                // Must run before DropTable, because this read is the only copy of the rows that
                // survives the drop.
                var temporaryWorkHistories = connect.Query<SQLiteTemporaryWorkHistory>("Select * from SQLiteWorkHistory");

                // With no rows, the method returns before the drop and create, so an empty table
                // keeps its existing schema.
                if (!temporaryWorkHistories.Any())
                {
                    return;
                }

                connect.DropTable<SQLiteWorkHistory>();

                // ToList builds every converted row in memory before the new table is created and
                // filled.
                var workHistories = temporaryWorkHistories.Select(temporaryWorkHistory => WorkHistoryMapper(temporaryWorkHistory)).ToList();

                // The table is recreated from the current SQLiteWorkHistory definition, so the new
                // date column types come from that class.
                connect.CreateTable<SQLiteWorkHistory>();
                // runInTransaction is false because the enclosing callback already runs inside the
                // transaction opened at the top of the method.
                connect.InsertAll(workHistories, runInTransaction: false);
            });
        }

        /// <summary>
        /// Copies each column unchanged, including Id, so rows keep their identities. FromDate, and
        /// ToDate only when it is not null, are passed through MonthYearDateFormat with
        /// CultureInfo.DefaultThreadCurrentCulture; a null ToDate stays null.
        /// </summary>
        private SQLiteWorkHistory WorkHistoryMapper(
            SQLiteTemporaryWorkHistory temporaryWorkHistory)
        {
            return new SQLiteWorkHistory()
            {
                Id = temporaryWorkHistory.Id,
                CompanyName = temporaryWorkHistory.CompanyName,
                CompanyCity = temporaryWorkHistory.CompanyCity,
                CompanyCountryValue = temporaryWorkHistory.CompanyCountryValue,
                CompanyCountryBlobbed = temporaryWorkHistory.CompanyCountryBlobbed,
                CompanyStateValue = temporaryWorkHistory.CompanyStateValue,
                CompanyStateBlobbed = temporaryWorkHistory.CompanyStateBlobbed,
                CompanyPhone = temporaryWorkHistory.CompanyPhone,
                CompanyProductsServices = temporaryWorkHistory.CompanyProductsServices,
                FromDate = Express.Helpers.TimeHelpers.MonthYearDateFormat(temporaryWorkHistory.FromDate,
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture),
                ToDate = temporaryWorkHistory.ToDate != null ? Express.Helpers.TimeHelpers.MonthYearDateFormat((DateTime) temporaryWorkHistory.ToDate,
                    System.Globalization.CultureInfo.DefaultThreadCurrentCulture) : null,
                StartingJobTitle = temporaryWorkHistory.StartingJobTitle,
                EndingJobTitle = temporaryWorkHistory.EndingJobTitle,
                StartingJobPay = temporaryWorkHistory.StartingJobPay,
                EndingJobPay = temporaryWorkHistory.EndingJobPay,
                TimeInLastPosition = temporaryWorkHistory.TimeInLastPosition,
                Duties = temporaryWorkHistory.Duties,
                ReasonForLeaving = temporaryWorkHistory.ReasonForLeaving,
                SupervisorName = temporaryWorkHistory.SupervisorName,
                SupervisorTitle = temporaryWorkHistory.SupervisorTitle,
                ContactAllowance = temporaryWorkHistory.ContactAllowance
            };
        }
    }
}
