/*
 * Holds a serializable summary row with an NxCode, company name and phone, a message body, date
 * and time strings and an unread-message count; it derives from Java.Lang.Object.
 */
using Java.Lang;
using System.Runtime.Serialization;

namespace AppServices.Model
{
    [DataContract]
    public class ViewMUsers : Java.Lang.Object
    {
        [DataMember]
        public string NxCode { get; set; }
        [DataMember]
        public string MessageBody { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string S_regDate { get; set; }
        [DataMember]
        public string RegTime { get; set; }
        [DataMember]
        public int CountUnReadMsg { get; set; }
        [DataMember]
        public string TelNo { get; set; }
    }
}
