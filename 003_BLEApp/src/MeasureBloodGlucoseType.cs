/*
 * Names blood glucose measure types, whose values jump from 0 to 6 and 7.
 */
namespace BLEApp
{
    public enum MeasureBloodGlucoseType
    {
        General = 0,
        HEMATOCRIT = 6,
        KETONE = 7 //尿酮
    }
}
