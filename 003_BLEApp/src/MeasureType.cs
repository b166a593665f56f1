/*
 * Names the two measure kinds, with BloodGlucose taking the next value, 1.
 */
namespace BLEApp
{
    public enum MeasureType
    {
        BloodPressure = 0,
        BloodGlucose
    }
}
