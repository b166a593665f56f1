/*
 * Holds shared static database state: the app, one SQLite connection and one DataSet.
 */
using System.Data;

using Mono.Data.Sqlite;
using Android.Content;

namespace Sense
{
    public static class GlobalsDb
    {
        public static ClassDbAppBase theApp;

        public static SqliteConnection conn = null;

        // HIER DAS TABELLEN-DATABSET der Datenbank
        public static DataSet mydataset = new DataSet("Dataset");
    }
}
