using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.Bluetooth;
using Android.Views;
using AndroidHost;
using Java.Util;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Droid.Helpers;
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

        private static int _fedDevices;

        /// <summary>A stand-in RALVOLOR in range of the stand-in adapter, answering through the simulator
        /// (a new address each time, so apps of earlier tests, still running, do not reconnect to it).</summary>
        private static RalvolorDeviceSimulator FeedDevice(bool alone = true)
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
            var device = new BluetoothDevice("AA:BB:CC:00:00:" + (++_fedDevices).ToString("X2"), "RALVOLOR 7", scanRecord, new[] { service });
            device.RemoteWrite = (gatt, written) =>
            {
                foreach (var answer in simulator.Answer(written.GetValue()))
                    gatt.NotifyFromRemote(reply, answer);
            };
            var adapter = BluetoothAdapter.DefaultAdapter;
            lock (adapter.StandInDevices)
            {
                if (alone) adapter.StandInDevices.Clear();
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

        /// <summary>Agree, connect to the fed device, choose all tests with one hand first, the start hand and the duration (strip taps from the default 8 s), start.</summary>
        private static void OpenTest(AppDriver d, string hand, int seconds)
        {
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("80"), 15000), d.Show());

            d.Tap("btnContinue");
            Assert.True(d.WaitFor(() => d.Show().Contains("TestParameterView")), d.Show());
            d.Tap("sequenceAlternative");
            d.Tap(hand);
            // A tap inside the strip's first frame steps one second back, past its second frame one forward.
            var strip = d.Find("scrollView");
            for (var n = 8; n != seconds; n += seconds > 8 ? 1 : -1)
            {
                var x = seconds > 8 ? strip.Width - 1 : 1;
                strip.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, x, 10));
                strip.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, x, 10));
                d.Pump();
            }
            d.Tap("btnStartTest");
            if (d.WaitFor(() => d.Show().Contains("InstructionView"), 3000))
                d.Tap("btnClose");
            Assert.True(d.WaitFor(() => d.Show().Contains("TestView")), d.Show());
        }

        private static int Sent(RalvolorDeviceSimulator simulator, byte command)
        {
            lock (simulator.Received)
                return simulator.Received.Count(f => f[1] == command);
        }

        [Fact]
        public void TestFedDevice_Connect_SetParameters_Measure_StopsAt20Kg_RerunOne()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);
            var d = Start();
            OpenTest(d, "handLeft", 5);

            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("L1: ready in")), d.Show());
            Assert.True(d.WaitFor(() => d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());
            lock (simulator.Received)
                Assert.Equal(5, simulator.Received.Single(f => f[1] == 2)[2]);

            // Save what was recorded and go on; then rerun L1 from its tile.
            d.Tap("okBtn");
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("Start test L2")), d.Show());
            d.Tap("tsItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("Rerun test L1?")), d.Show());
            d.Tap("btnRerunYes");
            Assert.True(d.WaitFor(() => Sent(simulator, 2) == 2 && d.Show().Contains("maximum force of 20 kg"), 10000), d.Show());
        }

        [Fact]
        public void TestFedDevice_Tare_CalibratesAndReadsBack()
        {
            var simulator = FeedDevice();
            var d = Start();
            OpenTest(d, "handRight", 3);

            d.Tap("tareBtn");
            Assert.Contains("Put the device down without load", d.Show());
            d.Tap("btnTareOk");
            // CalibrateTare, and GetTare reads the zero again (it was read once when the screen opened).
            Assert.True(d.WaitFor(() => d.Show().Contains("The device was tared.") && Sent(simulator, 1) == 1 && Sent(simulator, 4) == 2), d.Show());
        }

        [Fact]
        public void TestFedDevice_Disconnect_AsksThenDisconnects()
        {
            FeedDevice();
            var d = Start();
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"Connected\""), 15000), d.Show());

            d.Tap("ralvolorItem");
            Assert.Contains("Do you want to disconnect this device?", d.Show());
            d.Tap("btnDisconnectYes");
            Assert.True(d.WaitFor(() => !d.Show().Contains("\"Connected\""), 10000), d.Show());
            Assert.DoesNotContain("80", d.Show());
        }

        [Fact]
        public void TheSecondMeterIsConnectedFromItsRow()
        {
            FeedDevice();
            FeedDevice(alone: false);
            var d = Start();
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Find<Android.Widget.ListView>("listDevices").Count == 2, 15000), d.Show());

            d.Select("listDevices", 1);
            Assert.True(d.WaitFor(() => System.Text.RegularExpressions.Regex.IsMatch(d.Show(), @"\[1\][^\n]*""Connected"""), 15000), d.Show());
            Assert.DoesNotMatch(@"\[0\][^\n]*""Connected""", d.Show());
        }

        [Fact]
        public void Export_WritesCsvAndPdf_InvalidAddressAndRefusingSmtpShowTheErrors()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);
            // The export folder is made under MyDocuments (XDG_DOCUMENTS_DIR here); no SMTP server listens on the port.
            var documents = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ralvolor-documents-" + Guid.NewGuid().ToString("N"))).FullName;
            var oldDocuments = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            SendEmailHelper.SmtpHost = "127.0.0.1";
            SendEmailHelper.SmtpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);
            try
            {
                var d = Start();
                OpenTest(d, "handLeft", 3);
                // Six measurements, each stopped at 20 kg and saved.
                for (var n = 0; n < 6; n++)
                {
                    d.Tap("btnStartTest");
                    Assert.True(d.WaitFor(() => d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());
                    d.Tap("okBtn");
                    d.Tap("btnStartTest");
                }
                Assert.True(d.WaitFor(() => d.Show().Contains("isRightAvg")), d.Show());

                d.Tap("uploadBtn");
                d.Type("txtReceiverEmail", "doctor.clinic.example");
                d.Type("txtPatientNumber", "P7");
                d.Tap("btnUploadOk");
                Assert.Contains("The e-mail address is not valid.", d.Show());
                Assert.Empty(Directory.GetDirectories(documents));

                d.Type("txtReceiverEmail", "doctor@clinic.example");
                d.Tap("btnUploadOk");
                Assert.True(d.WaitFor(() => d.Show().Contains("No network connection. Please try again later.")), d.Show());

                var folder = Directory.GetDirectories(documents).Single();
                var csv = File.ReadAllLines(Directory.GetFiles(folder, "RALVOLOR_*_P7.csv").Single());
                Assert.StartsWith("RALVOLOR ID,RALVOLOR 7 ,", csv[0]);
                Assert.Contains(csv, l => l.StartsWith("Round duration,3,"));
                Assert.StartsWith("L1 Count,150,L1 Data_0,0,L1 Data_1,0.5,", csv.First(l => l.StartsWith("L1 Count")));

                var pdf = new iTextSharp.text.pdf.PdfReader(Directory.GetFiles(folder, "RALVOLOR_*_P7.pdf").Single());
                Assert.Equal(2, pdf.NumberOfPages);
                var page1 = System.Text.Encoding.ASCII.GetString(pdf.GetPageContent(1));
                Assert.Contains("Test result", page1);
                Assert.Contains("P7", page1);
                // Each page holds the 600 x 300 graph snapshot as a PNG-made image.
                var images = Enumerable.Range(1, pdf.XrefSize - 1).Select(pdf.GetPdfObject).OfType<iTextSharp.text.pdf.PdfDictionary>()
                    .Where(o => iTextSharp.text.pdf.PdfName.Image.Equals(o.Get(iTextSharp.text.pdf.PdfName.Subtype))).ToList();
                Assert.Equal(2, images.Count);
                Assert.All(images, i => Assert.Equal("600x300", i.Get(iTextSharp.text.pdf.PdfName.Width) + "x" + i.Get(iTextSharp.text.pdf.PdfName.Height)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", oldDocuments);
            }
        }
    }
}
