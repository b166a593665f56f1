using SQLite;

namespace AppServices.Model
{
    /// <summary>
    /// SQLite row of the status of one job (CnCode) of a company (NxCode), set from the reply code of its last message.
    /// </summary>
    public class AppSnMessagesStatus
    {
        [PrimaryKey, AutoIncrement]
        public int Sql_Ms_Id { get; set; }
        public string NxCode { get; set; }
        public string CnCode { get; set; }
        public string MxCode { get; set; }
        public string MessageStatus { get; set; }
    }
}
