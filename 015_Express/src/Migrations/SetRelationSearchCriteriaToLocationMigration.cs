/*
 * Migration 2 rebuilds the Location table and relinks criteria to locations from the criteria
 * side. In one transaction it loads all criteria with their children and the raw location rows. It
 * then drops and recreates Location and reinserts the locations without their JobSearchCriteriaId.
 * Next it sets each matching criteria's Location from that stored id. Criteria that still have no
 * location at the end are deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Persistence.Models;
using Express.CustomAttributes;
using Express.Models;
using Express.Services.Persistence;
using MvvmCross;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace Express.Migrations
{
    [Migration(2)]
    public class SetRelationSearchCriteriaToLocationMigration : BaseMigration
    {
        /// <summary>
        /// In the previous models the location and the job search criteria were
        /// strongly associated when creating one or the other, which is wrong 
        /// because they can be created individually, this has changed now and the order
        /// of creation is flexible
        /// </summary>
        public override async Task ExecuteMigrationAsync()
        {
            await (await GetConnection()).RunInTransactionAsync(connection =>
            {
                // Criteria are loaded before the drop so that their ids can later be matched
                // against the old locations' JobSearchCriteriaId.
                List<SQLiteJobSearchCriteria> jobSearchCriterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>();

                var temporaryLocations = connection.Query<TemporaryLocation>("Select * from Location");

                // With no location rows there is nothing to relink, so both tables are left
                // untouched.
                if (!temporaryLocations.Any())
                {
                    return;
                }
                
                connection.DropTable<Location>();

                var newLocations = temporaryLocations.Select(x =>
                {
                    return LocationWorkHistoryMapper(x);
                })
                .ToList();

                connection.CreateTable<Location>();
                connection.InsertAll(newLocations);
                
                //If there are not any criterias stored with location, then nothing else else to do after the table was removed 
                if (temporaryLocations.All(x => x.JobSearchCriteriaId == 0))
                {
                    // Reached when every old location had JobSearchCriteriaId 0, meaning it had no
                    // link; this return also skips the orphan cleanup below.
                    return;
                }

                //Conciliate the back reference
                foreach (var location in temporaryLocations.Where(x => x.JobSearchCriteriaId != 0))
                {
                    // A stored id that matches no loaded criteria is skipped.
                    var oldCriteria = jobSearchCriterias.FirstOrDefault(x => x.Id == location.JobSearchCriteriaId);
                    var newLocation = newLocations.FirstOrDefault(x => x.Id == location.Id);

                    if (oldCriteria != null)
                    {
                        oldCriteria.Location = newLocation;
                        connection.UpdateWithChildren(oldCriteria);
                    }
                }

                // Re-read after the updates, so any criteria whose Location is still null is
                // deleted, including one that no old location pointed to.
                var orphanStoredCriterias = connection.GetAllWithChildren<SQLiteJobSearchCriteria>().Where(x => x.Location == null);

                foreach (var criteria in orphanStoredCriterias)
                {
                    connection.Delete(criteria);
                }
            });
        }

        /// <summary>
        /// Copies every old column except JobSearchCriteriaId, because the link is restored from
        /// the criteria side instead.
        /// </summary>
        private Location LocationWorkHistoryMapper(TemporaryLocation temporaryLocation)
        {
            return new Location()
            {
                Id = temporaryLocation.Id,
                PlaceId = temporaryLocation.PlaceId,
                Timestamp = temporaryLocation.Timestamp,
                Latitude = temporaryLocation.Latitude,
                Longitude = temporaryLocation.Longitude,
                Address = temporaryLocation.Address,
                IsCurrentLocation =  temporaryLocation.IsCurrentLocation
            };
        }

        /// <summary>
        /// The shape of the old Location rows, read by the raw SELECT before the drop; it keeps
        /// JobSearchCriteriaId, which the mapper does not copy.
        /// </summary>
        public class TemporaryLocation
        {
            public int Id { get; set; }

            public string PlaceId { get; set; }

            public int JobSearchCriteriaId { get; set; }

            public DateTime Timestamp { get; set; }

            public double Latitude { get; set; }

            public double Longitude { get; set; }

            public string Address { get; set; }

            public bool IsCurrentLocation { get; set; }
        }
    }
}
