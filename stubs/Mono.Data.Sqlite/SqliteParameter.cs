// Stand-in for Mono.Data.Sqlite.SqliteParameter: a named value, with the source column a data adapter fills it from.
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteParameter : DbParameter
    {
        public SqliteParameter()
        {
        }

        public SqliteParameter(string parameterName, DbType dbType, int size, string sourceColumn)
        {
            ParameterName = parameterName;
            DbType = dbType;
            Size = size;
            SourceColumn = sourceColumn;
        }

        /// <summary>
        /// DbType stays String until it is set; Mono.Data.Sqlite instead derives it from Value when
        /// no type was set.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; } = true;
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }
}
