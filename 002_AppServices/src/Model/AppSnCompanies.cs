/*
 * Defines a SQLite table row for one company, keyed by an auto-incremented ScIndex. The MaxLength
 * and NotNull attributes shape the column schema: CompanyName, UserName and ReserveKey are
 * required, and LogoCompany keeps its bytes in a blob column.
 */
using SQLite;

namespace AppServices.Model
{
    public class AppSnCompanies
    {
        [PrimaryKey, AutoIncrement]
        public int ScIndex { get; set; }
        /// <summary>
        /// NxCode is limited to 10 characters, the same limit AppSnIdsCompanies uses for its
        /// NxCode.
        /// </summary>
        [MaxLength(10)]
        public string NxCode { get; set; }
        [NotNull]
        [MaxLength(60)]
        public string CompanyName { get; set; }
        [MaxLength(60)]
        public string TelNoCompany { get; set; }
        [NotNull]
        [MaxLength(60)]
        public string UserName { get; set; }
        [NotNull]
        [MaxLength(30)]
        public string ReserveKey { get; set; }
        public string JobDistCodeFinished { get; set; }
        public string JobDistCodeInvoice { get; set; }
        public string JobDistCodeReceipt { get; set; }
        public string JobDistCodeSpareRequest { get; set; }
        public bool AutoDeletedMessage { get; set; }
        public byte[] LogoCompany { get; set; }
        public string FooterInvoiceDes { get; set; }
        public string FooterReceiptDes { get; set; }
        public string ApiKey { get; set; }
        public bool PaymentRestricted { get; set; }
        public bool PickPicOptional { get; set; }
        public bool ShowInvoice { get; set; }
        public bool ShowOnlyReceiveMsg { get; set; }
        public bool CustomerCodeRestricted { get; set; }
    }
}
