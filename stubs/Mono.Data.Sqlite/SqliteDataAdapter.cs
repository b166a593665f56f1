// Stand-in for Mono.Data.Sqlite.SqliteDataAdapter: fills a DataSet from a SELECT and writes changed rows back
// through its insert/update/delete commands (System.Data.Common.DbDataAdapter does the work).
using System;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteDataAdapter : DbDataAdapter
    {
        public SqliteDataAdapter(string commandText, SqliteConnection connection)
        {
            SelectCommand = new SqliteCommand(commandText, connection);
        }

        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }
    }
}
