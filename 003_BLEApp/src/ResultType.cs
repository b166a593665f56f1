namespace BLEApp
{
    /// <summary>
    /// Values are implicit from 0. NoResult and NoResponse come first, so a result type of 2 or
    /// above means data arrived.
    /// </summary>
    public enum ResultType
    {
        NoResult,              //No data returened.
        NoResponse,            //No data responsed.
        Temperature,           //Temperature result.
        WeightScaleRecord,     //Weight scale record.
        BloodPressure,         //Blood pressure result.
        BloodPressureGlucoseRecord,    //Blood glucose record
    }
}
