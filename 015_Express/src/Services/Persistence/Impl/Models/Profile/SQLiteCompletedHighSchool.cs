/*
 * Wraps one HighSchoolGraducateTypes enum value as a row with an AutoIncrement Id, and SQLite-net
 * stores the enum as its integer. The constructor takes the bare enum rather than an interface,
 * and NeedSync is left false.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.Profile
{
    public class SQLiteCompletedHighSchool : ICompletedHighSchool, ISynchronized
    {
        public SQLiteCompletedHighSchool()
        {
        }

        public SQLiteCompletedHighSchool(HighSchoolGraducateTypes data)
        {
            HighSchoolGraducateTypes = data;
        }
        
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public HighSchoolGraducateTypes HighSchoolGraducateTypes { get; set; }
        public bool NeedSync { get; set; }
    }
}
