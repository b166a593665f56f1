using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of the agent's last known location (DbRepository keeps at most one).
    /// </summary>
    public class AppLastLocationUser
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Lu_Id { get; set; }
    }
}
