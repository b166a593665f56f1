using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a location use; SendLocation is false until the location has been sent.
    /// </summary>
    public class AppLocationUses
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Lus_Id { get; set; }
        public bool SendLocation { get; set; }
    }
}
