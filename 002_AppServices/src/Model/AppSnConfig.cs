/*
 * Defines a SQLite table row of app settings keyed by an auto-incremented Sql_Snc_Id; FontSize is
 * the one column marked NotNull.
 */
using SQLite;
using System;

namespace AppServices.Model
{
    public class AppSnConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Snc_Id { get; set; }
        [NotNull]
        public int FontSize { get; set; }
        public bool LogOut { get; set; }
        public bool ActiveLocation { get; set; }
        public bool NotificationSound { get; set; }
        public string AgentName { get; set; }
        public bool IsReady { get; set; }
        public DateTime DateReady { get; set; }
    }
}
