/*
 * High school answer, with Undefined as the zero default, plus GED.
 */
namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums
{
    public enum HighSchoolGraducateTypes
    {
        Undefined = 0,
        Yes = 1,
        No = 2,
        GED = 3
    }
}
