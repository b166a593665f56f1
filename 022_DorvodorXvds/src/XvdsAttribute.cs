/*
 * Names datapoint attributes as consecutive ints, 0 for EnglishValue through 16 for Udi, so
 * inserting or reordering a member changes every later value.
 */
namespace Dorvodor.Xvds
{
    /// <summary>
    /// The datapoint attribute that WI_GetDatapointAttribute reads.
    /// </summary>
    public enum XvdsAttribute : int
    {
        EnglishValue,
        MetricValue,
        AltValue,
        Unit,
        EnglishUnit,
        MetricUnit,
        AltUnit,
        LowRed,
        LowYellow,
        HighRed,
        HighYellow,
        ReadAccessLevel,
        WriteAccessLevel,
        ReadOnly,
        ReferenceUrl,
        OemTag,
        Udi,
    }
}
