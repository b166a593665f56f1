using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of a goods receipt sent for a job (CnCode) of a company (NxCode) as message MxCode.
    /// </summary>
    public class AppReceiptGood
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Rg_Id { get; set; }
        public string NxCode { get; set; }
        public string CnCode { get; set; }
        public string MxCode { get; set; }
    }
}
