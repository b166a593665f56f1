/*
 * Describes one message as both a SQLite row and a DataContract object; it derives from
 * Java.Lang.Object, so each instance has a Java peer. Dates come in pairs: DateTime fields
 * prefixed M_ and 10-character strings prefixed S_, with times stored as 8-character strings.
 * DialogForwardMessage fills these fields before sending.
 */
using Java.Lang;
using SQLite;
using System;
using System.Runtime.Serialization;

namespace AppServices.Model
{
    [DataContract]
    public class AppSnMessages : Java.Lang.Object
    {
        [PrimaryKey, AutoIncrement]
        [DataMember]
        public int Sql_SnAppM_Id { get; set; }
        /// <summary>
        /// DialogForwardMessage sends the fixed value MX here and receives the assigned code back
        /// through insertMessage.
        /// </summary>
        [DataMember]
        [MaxLength(15)]
        public string MxCode { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(15)]
        public string FromCode { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(15)]
        public string ToCode { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(10)]
        public string S_RegDate { get; set; }
        [DataMember]
        public DateTime M_RegDate { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(8)]
        public string RegTime { get; set; }
        [NotNull]
        [DataMember]
        [MaxLength(1000)]
        public string MessageBody { get; set; }
        [DataMember]
        public bool Observed { get; set; }
        [DataMember]
        public bool Failed { get; set; }
        [DataMember]
        public DateTime HostRegDateTime { get; set; }
        [DataMember]
        [MaxLength(10)]
        public string S_HostRegDate { get; set; }
        [DataMember]
        public DateTime M_HostRegDate { get; set; }
        [DataMember]
        [MaxLength(8)]
        public string HostRegTime { get; set; }

        /// <summary>
        /// A picture can be held inline as bytes or referred to by PictureMsgUrl.
        /// </summary>
        [DataMember]
        public byte[] PictureMsg { get; set; }
        [DataMember]
        public string PictureMsgUrl { get; set; }
    }
}
