// Stand-in for android.database.Cursor: rows of named columns, read one row at a time.
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
    }
}
