/*
 * Language choices; Canada is 44, out of sequence with the others.
 */
namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums
 {
    public enum PrimaryLanguage
    {
        USA = 1,
        Canada = 44,
        French = 2,
        Spanish = 3
    }
}
