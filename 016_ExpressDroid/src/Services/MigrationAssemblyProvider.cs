/*
 * Finds migration types by reflection in the assembly that defines Migrator. A type counts only if
 * its name contains "Migration" and it implements an interface whose simple name is IMigration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Express.Migrations;
using Express.Migrations.Interfaces;

namespace Express.Droid.Services
{
    public class MigrationAssemblyProvider : IMigrationAssemblyProvider
    {
        public IEnumerable<Type> GetMigrationAssemblies()
        {
            var typeInfo = typeof(Migrator).GetTypeInfo();
            var types = typeInfo.Assembly.GetTypes();

            return types.Where(type =>
                type.Name.Contains("Migration") && type.GetInterface("IMigration") != null);
        }
    }
}
