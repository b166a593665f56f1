/*
 * States of a measurement; NotYetStart is the zero default.
 */
namespace Zenvafen.Ralvolor.Core.DataModel
{
    public enum MeasurementStatus
    {
        NotYetStart,
        Running,
        Abort,
        Finished,
    }
}
