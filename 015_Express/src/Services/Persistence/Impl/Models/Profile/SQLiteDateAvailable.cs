/*
 * Flat SQLite-net copy of an availability record holding office name, site control number, Pid and
 * the Today and Tomorrow flags. Id is AutoIncrement and is not copied. Each stored copy therefore
 * gets a new key, even when SiteCtlNum and Pid repeat.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    public class SQLiteDateAvailable : IDateAvailable
    {
        public SQLiteDateAvailable()
        {
        }

        public SQLiteDateAvailable(IDateAvailable dateAvailable)
        {
            OfficeName = dateAvailable.OfficeName;
            SiteCtlNum = dateAvailable.SiteCtlNum;
            Pid = dateAvailable.Pid;
            Today = dateAvailable.Today;
            Tomorrow = dateAvailable.Tomorrow;
        }
        
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string OfficeName { get; set; }
        public int SiteCtlNum { get; set; }
        public int Pid { get; set; }
        public bool Today { get; set; }
        public bool Tomorrow { get; set; }
    }
}
