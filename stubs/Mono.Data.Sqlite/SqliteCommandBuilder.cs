// Stand-in for Mono.Data.Sqlite.SqliteCommandBuilder: makes the missing insert/update/delete commands of a data adapter
// from its SELECT (System.Data.Common.DbCommandBuilder does the work).
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteCommandBuilder : DbCommandBuilder
    {
        public SqliteCommandBuilder(SqliteDataAdapter adapter)
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
            DataAdapter = adapter;
        }

        /// <summary>
        /// This body is empty, so generated parameters get no type from the schema. Mono sets each
        /// parameter's DbType from the schema row's provider type.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
        }

        protected override string GetParameterName(int parameterOrdinal) => "@param" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => "@" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@param" + parameterOrdinal;

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            SqliteDataAdapter sqliteAdapter = (SqliteDataAdapter)adapter;
            if (adapter == DataAdapter)
            {
                sqliteAdapter.RowUpdating -= OnRowUpdating;
            }
            else
            {
                sqliteAdapter.RowUpdating += OnRowUpdating;
            }
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }

        public override string QuoteIdentifier(string unquotedIdentifier)
        {
            return QuotePrefix + unquotedIdentifier.Replace(QuoteSuffix, QuoteSuffix + QuoteSuffix) + QuoteSuffix;
        }
    }
}
