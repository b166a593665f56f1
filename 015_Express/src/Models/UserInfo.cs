/*
 * SQLite row for a user's profile: pid, social provider, email, first and last name, phone, and
 * the inquiring-user flag.
 */
using Express.Models.Authentication;
using SQLite;

namespace Express.Models
{
    public class UserInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The sqlite-net Ignore attribute keeps UserName and OriginPassword out of the table, so
        /// they exist only on the object in memory.
        /// </summary>
        [Ignore]
        public string UserName { get; set; }

        [Ignore]
        public string OriginPassword { get; set; }

        public int Pid { get; set; }
        public SocialProvider SocialProvider { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsInquiringUser { get; set; }
    }
}
