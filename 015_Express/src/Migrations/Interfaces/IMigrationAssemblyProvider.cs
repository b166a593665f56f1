/*
 * Supplies migration types; the method returns Type objects, not assemblies.
 */
using System;
using System.Collections.Generic;

namespace Express.Migrations.Interfaces
{
    public interface IMigrationAssemblyProvider
    {
        IEnumerable<Type> GetMigrationAssemblies();
    }
}
