/*
 * Three education levels starting at 1; the default 0 is unnamed.
 */
namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums
{
    public enum EducationLevel
    {
        Technical = 1,
        Undergraduate1 = 2,
        Undergraduate2 = 3
    }
}
