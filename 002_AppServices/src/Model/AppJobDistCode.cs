using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a job-distribution reply code of a company (NxCode).
    /// </summary>
    public class AppJobDistCode
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Jd_Id { get; set; }
        public string NxCode { get; set; }
        public string JobDistCode { get; set; }
    }
}
