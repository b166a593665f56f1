// Stand-in for Mono.Data.Sqlite.SqliteConnection: a connection to an SQLite file, carried out by Microsoft.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : DbConnection
    {
        internal readonly Microsoft.Data.Sqlite.SqliteConnection Inner;
        internal SqliteTransaction CurrentTransaction;

        public SqliteConnection(string connectionString)
        {
            Inner = new Microsoft.Data.Sqlite.SqliteConnection(MapConnectionString(connectionString));
        }

        // Creates an empty database file where none is (Mono creates the file that Open then finds).
        public static void CreateFile(string databaseFileName)
        {
            string path = StoragePath.Map(databaseFileName);
            if (!File.Exists(path))
            {
                File.Create(path).Dispose();
            }
        }

        private static string MapConnectionString(string connectionString)
        {
            Microsoft.Data.Sqlite.SqliteConnectionStringBuilder builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder(connectionString);
            // The Data Source goes through StoragePath.Map, so reading ConnectionString back gives
            // the mapped path. Mono keeps the path as it was given and returns that.
            builder.DataSource = StoragePath.Map(builder.DataSource);
            return builder.ToString();
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = MapConnectionString(value); }
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            CurrentTransaction = null;
            Inner.Close();
        }

        public new SqliteTransaction BeginTransaction()
        {
            return (SqliteTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            CurrentTransaction = new SqliteTransaction(this, Inner.BeginTransaction(isolationLevel));
            return CurrentTransaction;
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand(this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
