using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a product name known for a company (NxCode).
    /// </summary>
    public class AppProduct
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Pr_Id { get; set; }
        public string NxCode { get; set; }
        public string ProductName { get; set; }
    }
}
