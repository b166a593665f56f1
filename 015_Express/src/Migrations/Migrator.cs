using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Migrations.Interfaces;
using Express.CustomAttributes;
using Serilog;
using SQLiteNetExtensions.Extensions;

namespace Express.Migrations
{
    /// <summary>
    /// Runs every migration numbered above the stored id, in ascending order, then stores the
    /// highest one that succeeded.
    /// </summary>
    public class Migrator : IMigrator
    {
        private readonly IMigrationAssemblyProvider _migrationAssemblyProvider;
        private readonly IKeyValueStoreService _keyValueStoreService;
        private readonly ILogger _logger;

        private readonly string _migrationIdKey = "MigrationIdKey";
        
        public Migrator(IMigrationAssemblyProvider migrationAssemblyProvider, IKeyValueStoreService keyValueStoreService, ILogger logger)
        {
            _logger = logger;
            _keyValueStoreService = keyValueStoreService;
            _migrationAssemblyProvider = migrationAssemblyProvider;
        }

        public async Task  ExecuteMigrationsAsync()
        {
            // With no stored value every migration runs, since all ids are above zero.
            int  lastMigrationId = 0;

            string lastMigrationIdValue;
            if (_keyValueStoreService.TryGetValueForKey(_migrationIdKey, out lastMigrationIdValue))
            {
                lastMigrationId = GetLastMigrationId(lastMigrationIdValue);
            }
            
            await ExecuteMigrationIfNeeded(lastMigrationId).ConfigureAwait(false);
        }

        private async Task ExecuteMigrationIfNeeded(int lastMigrationId)
        {
            if (lastMigrationId < 0)
            {
                // A stored value that cannot be parsed gives -1; it is only logged, and every
                // migration then runs.
                _logger.Error("Invalid type saved as MigrationIdKey");
            }
            
            int newLastMigrationId = 0;
            
            //We will execute the next migrations
            var definedMigrations = GetDefinedMigrationsOrdered();

            // Migrations run one after another and each is awaited, so a later one sees the tables
            // left by the earlier ones.
            foreach (var migration in definedMigrations.Where(m => m.Key > lastMigrationId))
            {
                try
                {
                    var migrationObj = Activator.CreateInstance(migration.Value) as IMigration;
                    if (migrationObj != null)
                    {
                        // A migration that throws is logged and the loop stops, so no later
                        // migration runs before it.
                        await migrationObj.ExecuteMigrationAsync().ConfigureAwait(false);
                        // Only successful migrations set this, and the loop stops at the first
                        // failure, so a failed migration is never recorded as done.
                        newLastMigrationId = migration.Key;
                        _logger.Information("Migration " + migration.Key + " executed");
                    }
                }
                catch
                {
                    _logger.Error("Unable to execute migration number: " + migration.Key);
                    break;
                }
            }

            //The id of the last executed migration is stored
            if (newLastMigrationId > lastMigrationId)
            {
                _keyValueStoreService.SetValueForKey(_migrationIdKey, newLastMigrationId.ToString());
            }
        }
        
        private IOrderedEnumerable<KeyValuePair<int, Type>> GetDefinedMigrationsOrdered()
        {
            //We need to exclude the base migration class from Express.Migrations
            var excludedMigration = new List<Type>
            {
                typeof(BaseMigration),
            };

            //Except of `BaseMigration`, all subclasses will maintain the order defined by the MigrationAttribute, in order to execute oldest migration first
            var orderedMigrationDictionary = _migrationAssemblyProvider.GetMigrationAssemblies().Except(excludedMigration)
                .ToDictionary(x => x.GetAttribute<MigrationAttribute>().MigrationId,
                    x => x)
                .OrderBy(x => x.Key);

            return orderedMigrationDictionary;
        }
        
        /// <summary>
        /// Returns -1 when the stored value is not a number.
        /// </summary>
        private int GetLastMigrationId(string storedMigrationIdValue)
        {
            int convertedIntValue;

            if (int.TryParse(storedMigrationIdValue, out convertedIntValue))
            {
                return convertedIntValue;
            }

            return -1;
        }
    }
}
