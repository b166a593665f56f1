/*
 * Stores the two nullable agreement answers as one AutoIncrement row, so a null answer is kept as
 * NULL instead of false. NeedSync is not copied and starts false.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    internal class SQLiteAgreement : IAgreement, ISynchronized
    {
        public SQLiteAgreement()
        {
        }

        public SQLiteAgreement(IAgreement agreement)
        {
            IsAuthorized = agreement.IsAuthorized;
            MeetsAgeRequirement = agreement.MeetsAgeRequirement;
        }
        
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public bool? IsAuthorized { get; set; }
        public bool? MeetsAgeRequirement { get; set; }
        public bool NeedSync { get; set; }
    }
}
