using System;
using System.Threading.Tasks;

namespace BLEApp
{
    /// <summary>
    /// Contract for discovering Bluetooth devices and reading their device information.
    /// </summary>
    public interface BTDeviceManger
    {
        /// <summary>
        /// Occurs when [device found].
        /// </summary>
        event EventHandler<BTDevice> DeviceFound;

        /// <summary>
        /// Starts the search.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        void startSearch(Int32 timeout = -1);

        /// <summary>
        /// Stops the search.
        /// </summary>
        void stopSearch();


        Task<DeviceInfo> info(BTDevice device);

    }
}
