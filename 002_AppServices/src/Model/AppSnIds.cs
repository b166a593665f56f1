/*
 * Defines a SQLite row linking an SnCode to a required mobile number and token.
 */
using SQLite;

namespace AppServices.Model
{
    public class AppSnIds
    {
        [PrimaryKey, AutoIncrement]
        public int SnIndex { get; set; }
        [MaxLength(15)]
        public string SnCode { get; set; }
        [NotNull]
        [MaxLength(11)]
        public string MobileNo { get; set; }
        [NotNull]
        [MaxLength(200)]
        public string Token { get; set; }
    }
}
