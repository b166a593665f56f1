/*
 * Contract for watching a settable list of devices, with one event when a listed device is found
 * and another on disconnection, switched on and off by enable and disable.
 */
namespace galratro.application
{
    using System;

    using galratro.domain;
    using System.Collections.Generic;
    public interface ISupportWatchList
    {
        IList<Device> WatchList
        {
            get;
            set;
        }

        event EventHandler<Device> ListedDeviceFound;
        event EventHandler DeviceDisconnected;

        void enable();

        void disable();
    }
}
