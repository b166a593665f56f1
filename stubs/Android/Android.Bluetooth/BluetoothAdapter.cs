// Stand-in for android.bluetooth.BluetoothAdapter: the phone's Bluetooth, switched off and seeing no devices unless a test
// switches it on (Enable) and hands it devices (StandInDevices). An LE scan reports each device once, as it starts, on a
// worker thread, until StopLeScan.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        private readonly HashSet<ILeScanCallback> scanning = new HashSet<ILeScanCallback>();

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>Stand-in only: the remote devices in range.</summary>
        public readonly List<BluetoothDevice> StandInDevices = new List<BluetoothDevice>();

        public string Name => "Android";
        public bool IsEnabled { get; private set; }

        public bool Enable() { IsEnabled = true; return true; }
        /// <summary>A device in range with this address, else one that is out of range (no services).</summary>
        public BluetoothDevice GetRemoteDevice(string address)
        {
            lock (StandInDevices)
                return StandInDevices.FirstOrDefault(d => d.Address == address) ?? new BluetoothDevice(address, null, null, new List<BluetoothGattService>());
        }
        public bool Disable() { IsEnabled = false; return true; }

        public bool StartLeScan(ILeScanCallback callback)
        {
            if (!IsEnabled || callback == null)
                return false;
            lock (scanning)
                scanning.Add(callback);
            List<BluetoothDevice> devices;
            lock (StandInDevices)
                devices = StandInDevices.ToList();
            Task.Run(() =>
            {
                foreach (var device in devices)
                {
                    lock (scanning)
                        if (!scanning.Contains(callback))
                            return;
                    callback.OnLeScan(device, -50, device.ScanRecord);
                }
            });
            return true;
        }

        public void StopLeScan(ILeScanCallback callback)
        {
            lock (scanning)
                scanning.Remove(callback);
        }

        public interface ILeScanCallback : Android.Runtime.IJavaObject
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }
    }
}
