// Stand-in for Mono.Data.Sqlite.SqliteParameterCollection: the parameters of a SqliteCommand, found by name or position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteParameterCollection : DbParameterCollection
    {
        private readonly List<SqliteParameter> items = new List<SqliteParameter>();

        /// <summary>
        /// Both Add methods always append; Mono.Data.Sqlite instead replaces an existing parameter
        /// of the same name, while here the duplicate stays and name lookups find the earlier one.
        /// </summary>
        public SqliteParameter Add(string parameterName, DbType dbType, int size, string sourceColumn)
        {
            SqliteParameter p = new SqliteParameter(parameterName, dbType, size, sourceColumn);
            items.Add(p);
            return p;
        }

        public new SqliteParameter this[string parameterName]
        {
            get { return (SqliteParameter)GetParameter(parameterName); }
            set { SetParameter(parameterName, value); }
        }

        public new SqliteParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public override int Count => items.Count;
        public override object SyncRoot => ((ICollection)items).SyncRoot;

        public override int Add(object value)
        {
            items.Add((SqliteParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object v in values)
            {
                Add(v);
            }
        }

        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains((SqliteParameter)value);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf((SqliteParameter)value);

        public override int IndexOf(string parameterName)
        {
            return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) => items.Insert(index, (SqliteParameter)value);
        public override void Remove(object value) => items.Remove((SqliteParameter)value);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));

        protected override DbParameter GetParameter(int index) => items[index];

        protected override DbParameter GetParameter(string parameterName)
        {
            int i = IndexOf(parameterName);
            if (i < 0)
            {
                throw new IndexOutOfRangeException("No parameter named " + parameterName);
            }
            return items[i];
        }

        protected override void SetParameter(int index, DbParameter value) => items[index] = (SqliteParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            items[IndexOf(parameterName)] = (SqliteParameter)value;
        }
    }
}
