/*
 * Gives gender codes, with NotDefined set to 999, apart from 0 and 1.
 */
namespace BLEApp
{
    public enum GenderType
    {
        Female = 0,
        Male = 1,
        NotDefined = 999
    }
}
