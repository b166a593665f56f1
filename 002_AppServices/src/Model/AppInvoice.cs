using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of an invoice sent for a job (CnCode) of a company (NxCode) as message MxCode.
    /// </summary>
    public class AppInvoice
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Inv_Id { get; set; }
        public string NxCode { get; set; }
        public string CnCode { get; set; }
        public string MxCode { get; set; }
        public bool IsPaid { get; set; }
    }
}
