using System;

namespace Express.CustomAttributes
{
    /// <summary>
    /// Order of a migration; the Migrator runs them from the lowest id up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(int migrationId)
        {
            MigrationId = migrationId;
        }

        public int MigrationId { get; }
    }
}
