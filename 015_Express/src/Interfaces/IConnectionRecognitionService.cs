/*
 * Declares a synchronous query returning the current CellularNetworkType value.
 */
namespace Express.Interfaces
{
    public interface IConnectionRecognitionService
    {
        CellularNetworkType CurrentCellularNetworkType();
    }
}
