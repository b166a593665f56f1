using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a diagnosis description known for a company (NxCode).
    /// </summary>
    public class AppParaDiag
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Pd_Id { get; set; }
        public string NxCode { get; set; }
        public string ParaDiagDes { get; set; }
    }
}
