/*
 * Contact preferences, with Unknown at zero as the default value.
 */
namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums
{
    public enum ContactType
    {
        Unknown = 0,
        Phone = 1,
        Text = 2,
        Email = 3,
        InApp = 4,
    }
}
