/*
 * Settings for a test: dominant hand, sequence, duration, patient number and the sample count for
 * each measurement.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface ITestParamater
    {
        int MaxMeasurementData { get; set; }
        Hand DominantHand { get; set; }
        byte DurationTime { get; set; }
        SequenceTest SequenceOfTest { get; set; }
        string PatientNumber { get; set; }
        void ClearData();
        bool IsAllParametersFilled { get; }
    }
}
