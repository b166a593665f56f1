// Stand-in for android.database.sqlite.SQLiteDatabase (no member is used; the namespace is named in usings).
namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
    }
}
