// Stand-in for Mono.Data.Sqlite.SqliteTransaction: a transaction on a SqliteConnection (Microsoft.Data.Sqlite underneath).
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteTransaction : DbTransaction
    {
        private readonly SqliteConnection connection;
        internal readonly Microsoft.Data.Sqlite.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Microsoft.Data.Sqlite.SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            Inner.Commit();
            Done();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            Done();
        }

        private void Done()
        {
            if (connection.CurrentTransaction == this)
            {
                connection.CurrentTransaction = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
                Done();
            }
            base.Dispose(disposing);
        }
    }
}
