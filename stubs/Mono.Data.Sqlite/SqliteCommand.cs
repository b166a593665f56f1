// Stand-in for Mono.Data.Sqlite.SqliteCommand: an SQL command whose parameters are copied to a Microsoft.Data.Sqlite
// command when it runs (a command inside an open transaction joins it, as in Mono).
using System;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteCommand : DbCommand
    {
        private SqliteConnection connection;
        private SqliteTransaction transaction;
        private readonly SqliteParameterCollection parameters = new SqliteParameterCollection();
        private Microsoft.Data.Sqlite.SqliteCommand inner;

        public SqliteCommand()
        {
        }

        public SqliteCommand(SqliteConnection connection)
        {
            this.connection = connection;
        }

        public SqliteCommand(string commandText, SqliteConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        public new SqliteConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqliteConnection)value; }
        }

        public new SqliteParameterCollection Parameters => parameters;
        protected override DbParameterCollection DbParameterCollection => parameters;

        public new SqliteTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (SqliteTransaction)value; }
        }

        private Microsoft.Data.Sqlite.SqliteCommand Prepared()
        {
            if (inner == null)
            {
                inner = new Microsoft.Data.Sqlite.SqliteCommand();
            }
            inner.Connection = connection.Inner;
            SqliteTransaction tx = transaction != null && transaction.Connection != null ? transaction : connection.CurrentTransaction;
            inner.Transaction = tx != null ? tx.Inner : null;
            inner.CommandText = CommandText;
            inner.CommandTimeout = CommandTimeout;
            inner.Parameters.Clear();
            foreach (SqliteParameter p in parameters)
            {
                // Only the name and value are copied, so DbType, Size and Direction are dropped
                // and the value's own type decides how it is bound. Mono binds by the parameter's
                // DbType.
                inner.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            }
            return inner;
        }

        public override void Cancel()
        {
            inner?.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return Prepared().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Prepared().ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Prepared().ExecuteReader(behavior);
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqliteParameter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner?.Dispose();
                inner = null;
            }
            base.Dispose(disposing);
        }
    }
}
