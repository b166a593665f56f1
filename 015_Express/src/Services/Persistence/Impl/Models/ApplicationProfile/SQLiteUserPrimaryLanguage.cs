/*
 * Table row holding one PrimaryLanguage enum value, which SQLite-net stores as an integer, under
 * an Id that the caller assigns because the key has no AutoIncrement.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using SQLite;

namespace Express.Services.Persistence.Impl.Models.ApplicationProfile
{
    public class SQLiteUserPrimaryLanguage
    {
        [PrimaryKey]
        public int Id { get; set; }
        public PrimaryLanguage PrimaryLanguage { get; set; }
    }
}
