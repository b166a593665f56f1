/*
 * Names heart rhythm results, with Normal at 0 and the rest numbered upward from 1.
 */
namespace BLEApp
{
    public enum IHB
    {
        Normal = 0,
        Tachycardia,
        Bradycardia,
        UnstableOrVariedHeartRate,
        AtrailFibrillation
    }

}
