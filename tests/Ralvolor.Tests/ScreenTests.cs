using System;
using System.IO;
using System.Linq;
using Android.Bluetooth;
using AndroidHost;
using Java.Util;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Xunit;

namespace Ralvolor.Tests
{
    // 004's namespace BluetoothAdapter (loaded through the host) would hide the type otherwise.
    using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;

    /// <summary>The app's screens through the Android host stand-in (Setup, App and views as the app joins them).</summary>
    public class ScreenTests
    {
        private static AppDriver Start()
        {
            var root = Path.Combine(Path.GetTempPath(), "ralvolor-screens-" + Guid.NewGuid().ToString("N"));
            return AppDriver.Start(typeof(Zenvafen.Ralvolor.Droid.SplashScreen).Assembly, root);
        }

        /// <summary>A stand-in RALVOLOR in range of the stand-in adapter, answering through the simulator.</summary>
        private static RalvolorDeviceSimulator FeedDevice()
        {
            var simulator = new RalvolorDeviceSimulator();
            var service = new BluetoothGattService(UUID.FromString(ServiceUuids.RalvolorCommandServiceUuid));
            var command = new BluetoothGattCharacteristic(UUID.FromString(Uuids.CtrlCmdCharacteristicUuid));
            var reply = new BluetoothGattCharacteristic(UUID.FromString(Uuids.CtrlCmdReplyCharacteristicUuid));
            reply.AddDescriptor(new BluetoothGattDescriptor(UUID.FromString("00002902-0000-1000-8000-00805f9b34fb")));
            service.AddCharacteristic(command);
            service.AddCharacteristic(reply);
            var name = System.Text.Encoding.UTF8.GetBytes("RALVOLOR 7");
            var scanRecord = new byte[] { (byte)(name.Length + 1), 0x09 }.Concat(name).ToArray();
            var device = new BluetoothDevice("AA:BB:CC:00:00:07", "RALVOLOR 7", scanRecord, new[] { service });
            device.RemoteWrite = (gatt, written) =>
            {
                foreach (var answer in simulator.Answer(written.GetValue()))
                    gatt.NotifyFromRemote(reply, answer);
            };
            var adapter = BluetoothAdapter.DefaultAdapter;
            lock (adapter.StandInDevices)
            {
                adapter.StandInDevices.Clear();
                adapter.StandInDevices.Add(device);
            }
            adapter.Enable();
            return simulator;
        }

        [Fact]
        public void Start_Terms_Agree_Connection_NoBluetoothPopup_About_Instructions()
        {
            BluetoothAdapter.DefaultAdapter.Disable();
            var d = Start();
            Assert.Contains("TermOfUserView", d.Show());
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("ConnectionView") && d.Show().Contains("Bluetooth is off")), d.Show());
            Assert.DoesNotContain("itemName", d.Show());

            d.Tap("btnContinue");
            Assert.True(d.WaitFor(() => d.Show().Contains("TestParameterView")), d.Show());
            d.Tap("btnAbout");
            Assert.True(d.WaitFor(() => d.Show().Contains("AboutView")), d.Show());
            Assert.Contains("Version 1.0", d.Show());
            d.Back();
            d.Tap("btnHowToUse");
            Assert.True(d.WaitFor(() => d.Show().Contains("InstructionView")), d.Show());
            Assert.Contains("Turn on the RALVOLOR device", d.Show());
        }

        [Fact]
        public void TestFedDevice_Connect_SetParameters_Measure_StopsAt20Kg()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);
            var d = Start();
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("80"), 15000), d.Show());

            d.Tap("btnContinue");
            Assert.True(d.WaitFor(() => d.Show().Contains("TestParameterView")), d.Show());
            d.Tap("sequenceAlternative");
            d.Tap("handRight");
            d.Tap("btnStartTest");
            if (d.WaitFor(() => d.Show().Contains("InstructionView"), 3000))
                d.Tap("btnClose");
            Assert.True(d.WaitFor(() => d.Show().Contains("TestView")), d.Show());

            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("R1: ready in")), d.Show());
            Assert.True(d.WaitFor(() => d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());
        }
    }
}
