/*
 * Maps one SnCode to one NxCode as a SQLite row that can also be serialized through DataContract,
 * since every property carries DataMember.
 */
using SQLite;
using System.Runtime.Serialization;

namespace AppServices.Model
{
    [DataContract]
    public class AppSnIdsCompanies
    {
        [PrimaryKey, AutoIncrement]
        [DataMember]
        public int sql_sic_id { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(15)]
        public string SnCode { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(10)]
        public string NxCode { get; set; }
        [DataMember]
        [MaxLength(10)]
        public string IdentityCode { get; set; }
        [DataMember]
        public bool Lbs { get; set; }
    }
}
