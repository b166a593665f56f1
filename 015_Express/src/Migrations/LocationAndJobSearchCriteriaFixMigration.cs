using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.Models;
using Express.Services.Persistence;
using SQLiteNetExtensions.Extensions;
using Express.Core.Services.Persistence.Models;
using Express.Core.Services.Persistence.Models.Jobs.Params;

namespace Express.Migrations
{
    
    /// <summary>
    /// The SQLiteJobSearchCriteria and the Location are so entangled that  no Migration  were 
    /// able to fix  the FK and BFK issues, so  the best option is to drop  them 
    /// to ensure that new location and new SQLiteJobSearchCriteria can be persisted. 
    /// </summary>
    [Migration(3)]
    public class LocationAndJobSearchCriteriaFixMigration : BaseMigration
    {
        /// <summary>
        /// Existing searches and locations are thrown away rather than converted; users lose saved
        /// criteria after this runs.
        /// </summary>
        public override async Task ExecuteMigrationAsync()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                var locations = connection.GetAllWithChildren<Location>();
                
                //Delete in a foreach to avoid cascade of deletes that was causing IDs to mix
                foreach (var sqlJobSearchCriteria in connection.GetAllWithChildren<SQLiteJobSearchCriteria>())
                {
                    // The false argument deletes only this row and does not cascade, so a cascade
                    // cannot remove rows under ids that have become mixed.
                    connection.Delete(sqlJobSearchCriteria, false);
                }
                
                foreach (var location in locations)
                {
                    connection.Delete(location, false);
                }

                // Tables are dropped after the row deletes and recreated with the current schemas
                // in a fixed order, Location first.
                connection.DropTable<SQLiteJobSearchCriteria>();
                connection.DropTable<Location>();
                // Keywords are dropped too, so none are left pointing at deleted criteria.
                connection.DropTable<SQLiteKeyword>();

                connection.CreateTable<Location>();
                connection.CreateTable<SQLiteJobSearchCriteria>();
                connection.CreateTable<SQLiteKeyword>();
            });
        }
    }
}
