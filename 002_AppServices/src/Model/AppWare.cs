using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a spare-part name known for a company (NxCode); the names feed the part-name suggestions.
    /// </summary>
    public class AppWare
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Wr_Id { get; set; }
        public string NxCode { get; set; }
        public string SpName { get; set; }
    }
}
