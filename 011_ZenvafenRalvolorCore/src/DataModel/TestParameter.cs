/*
 * Holds the settings for a test session.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public class TestParameter : ITestParamater
    {
        public int MaxMeasurementData { get; set; }

        public Hand DominantHand { get; set; }

        public byte DurationTime { get; set; }

        public SequenceTest SequenceOfTest { get; set; }

        public string PatientNumber { get; set; }

        /// <summary>
        /// Requires a dominant hand, a sequence and a non-zero duration; PatientNumber and
        /// MaxMeasurementData are not checked.
        /// </summary>
        public bool IsAllParametersFilled => DominantHand != Hand.Undefined && SequenceOfTest != SequenceTest.Undefined && DurationTime>0;

        public void ClearData()
        {
            // MaxMeasurementData is left unchanged, so measurements created after a clear keep the
            // old sample count.
            DominantHand = Hand.Undefined;
            SequenceOfTest = SequenceTest.Undefined;
            DurationTime = 0;
            PatientNumber = "";
        }
    }
}
