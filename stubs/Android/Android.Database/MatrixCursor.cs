// Stand-in for android.database.MatrixCursor: a cursor over rows held in memory.
using System;
using System.Collections.Generic;

namespace Android.Database
{
    /// <summary>
    /// AddRow accepts any row length; Android throws IllegalArgumentException unless it equals the
    /// column count.
    /// </summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames) { columns = columnNames; }
        public void AddRow(object[] columnValues) => rows.Add(columnValues);
        public int Count => rows.Count;
        public bool MoveToFirst() { position = 0; return rows.Count > 0; }
        public bool MoveToNext() { position++; return position < rows.Count; }
        public int GetColumnIndexOrThrow(string columnName)
        {
            var i = Array.IndexOf(columns, columnName);
            if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
            return i;
        }
        public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();
    }
}
