/*
 * Names the blood glucose measuring scenes, with fixed values 0 to 3.
 */
namespace BLEApp
{
    public enum MeasureBloodGlucoseScene
    {
        General = 0,
        AC = 1, //震荡未进食前
        PC = 2, //震荡进食后
        QC = 3 //震荡进食前
    }
}
