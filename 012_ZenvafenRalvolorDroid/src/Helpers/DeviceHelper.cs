/*
 * Reports the local Bluetooth name from the resolved connection service as the device name.
 * IsTablet is a plain settable flag.
 */
using Android.Bluetooth;

using Zenvafen.Ralvolor.Core.Helpers;
using Cirrious.CrossCore;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public class DeviceHelper : IDeviceHelper
    {
        public string GetDeviceName()
        {
			return Mvx.Resolve<Core.Services.IConnectionService>().LocalBluetoothName;
        }

        public bool IsTablet
        {
            get;
            set;
        }
    }
}
