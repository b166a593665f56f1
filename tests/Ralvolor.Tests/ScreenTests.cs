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

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ralvolor.Tests
{
    // 004's namespace BluetoothAdapter (loaded through the host) would hide the type otherwise.
    using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;

    /// <summary>The app's screens through the Android host stand-in (Setup, App and views as the app joins them).</summary>
    public class ScreenTests
    {
        /// <summary>A fresh device's storage.</summary>
        private static string NewRoot() => Path.Combine(Path.GetTempPath(), "ralvolor-screens-" + Guid.NewGuid().ToString("N"));

        private static AppDriver Start(string root = null)
        {
            root = root ?? NewRoot();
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
        public void Start_Terms_Agree_Connection_NoBluetoothPopup_About_Instructions_NextLaunchAtConnection()
        {
            BluetoothAdapter.DefaultAdapter.Disable();
            var root = NewRoot();
            var d = Start(root);
            Assert.Contains("TermOfUserView", d.Show());
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("ConnectionView") && d.Show().Contains("Bluetooth is off")), d.Show());
            Assert.DoesNotContain("itemName", d.Show());
            // the popup covers the screen: CONTINUE is out of reach until its SETTINGS closes it
            Assert.Equal("'btnContinue' is covered\n", d.Execute("tap btnContinue"));
            d.Tap("button_popup_go");

            d.Tap("btnContinue");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"START TEST\"")), d.Show());
            d.Tap("btnAbout");
            Assert.True(d.WaitFor(() => d.Show().Contains("AboutView")), d.Show());
            Assert.Contains("Version 1.0", d.Show());
            d.Back();
            d.Tap("btnHowToUse");
            Assert.True(d.WaitFor(() => d.Show().Contains("InstructionView")), d.Show());
            Assert.Contains("Turn on the RALVOLOR device", d.Show());

            // The terms were agreed: the next launch opens the connection screen.
            var next = Start(root);
            Assert.True(next.WaitFor(() => next.Show().Contains("ConnectionView")), next.Show());
        }

        [Fact]
        public void TheServiceScansFromStart_TheMeterIsFoundWhileTheTermsShow()
        {
            FeedDevice();
            var d = Start();
            var dataModel = Cirrious.CrossCore.Mvx.Resolve<Zenvafen.Ralvolor.Core.DataModel.IDataModel>();
            Assert.True(d.WaitFor(() => dataModel.Fihms.Count > 0, 5000), d.Show());
            Assert.Contains("TermOfUserView", d.Show());
        }

        /// <summary>Agree, connect to the fed device, choose the sequence, the start hand and the duration (strip taps from the default 8 s), start.</summary>
        private static void OpenTest(AppDriver d, string hand, int seconds, string sequence = "sequenceAlternative")
        {
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("80"), 15000), d.Show());

            d.Tap("btnContinue");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"START TEST\"")), d.Show());
            d.Tap(sequence);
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
            // the instructions open in place of the first test of the process (the app keeps that in a static)
            if (Zenvafen.Ralvolor.Core.Localization.Localizer.IsInstructionNerverShown())
            {
                d.Tap("btnStartTest");
                TapThenAfterBluetoothCheck<Zenvafen.Ralvolor.Droid.Views.TestView>(d, "btnClose");
            }
            else
                TapThenAfterBluetoothCheck<Zenvafen.Ralvolor.Droid.Views.TestView>(d, "btnStartTest");
        }

        /// <summary>
        /// A screen checks Bluetooth 100 ms after it opens, and with Bluetooth on that check closes whatever popup shows
        /// (ConnectionPopupViewModel.CheckBluetoothStatus): a user acts after it, and so does the test. The check sets the
        /// popup flag on the UI queue, which runs only while the test pumps it: the tap that opens the screen is made
        /// without pumping, and the flag's change is heard from the screen it opened.
        /// </summary>
        private static void TapThenAfterBluetoothCheck<TView>(AppDriver d, string id) where TView : Cirrious.MvvmCross.Droid.Views.MvxActivity
        {
            d.Find(id).PerformClick();
            var checkedBluetooth = false;
            var screen = Assert.IsType<TView>(d.Current);
            ((System.ComponentModel.INotifyPropertyChanged)screen.ViewModel).PropertyChanged += (s, e) => checkedBluetooth |= e.PropertyName == "IsPopupNoBluetoothShown";
            Assert.True(d.WaitFor(() => checkedBluetooth), d.Show());
        }

        private static int Sent(RalvolorDeviceSimulator simulator, byte command)
        {
            lock (simulator.Received)
                return simulator.Received.Count(f => f[1] == command);
        }

        [Theory]
        [InlineData("sequenceAlternative", "handLeft", "L1", "L2")]
        [InlineData("sequenceConsecutive", "handRight", "R1", "L1")]
        public void TestFedDevice_Measure_StopsAt20Kg_NextFollowsTheSequence_RerunOne(string sequence, string hand, string first, string next)
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);
            var d = Start();
            OpenTest(d, hand, 5, sequence);

            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains(first + ": ready in")), d.Show());
            Assert.True(d.WaitFor(() => d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());
            lock (simulator.Received)
                Assert.Equal(5, simulator.Received.Single(f => f[1] == 2)[2]);

            // The popup's SAVE AND SKIP saves what was recorded and goes on; then rerun the first from its tile.
            Assert.Contains("okBtn Button \"SAVE AND SKIP\"", d.Show());
            d.Tap("okBtn");
            Assert.True(d.WaitFor(() => d.Show().Contains("Start test " + next)), d.Show());
            d.Find(first[0] == 'L' ? "listLeftTests" : "listRightTests").FindViewById(d.IdOf("tsItem")).PerformClick();
            d.Pump();
            Assert.True(d.WaitFor(() => d.Show().Contains("Rerun test " + first + "?")), d.Show());
            d.Tap("btnRerunYes");
            Assert.True(d.WaitFor(() => Sent(simulator, 2) == 2 && d.Show().Contains("maximum force of 20 kg"), 10000), d.Show());
        }

        [Fact]
        public void TestFedDevice_ResetAfterTheLimit_ClearsTheTrialAndMeasuresAgain()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);
            var d = Start();
            OpenTest(d, "handLeft", 3);
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());

            Assert.Contains("popupCloseBtn Button \"RESET\"", d.Show());
            d.Tap("popupCloseBtn");
            Assert.Contains("btnStartTest Button \"Start test L1\"", d.Show());
            Assert.Empty(d.Find<Zenvafen.Ralvolor.Droid.Controls.TestLineGraph>("testLineGraph").ValueLists[0]);
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => Sent(simulator, 2) == 2 && d.Show().Contains("maximum force of 20 kg"), 15000), d.Show());
        }

        [Fact]
        public void TestFedDevice_ResetAfterAStop_MeasuresAgain()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)(40 * i);
            var d = Start();
            OpenTest(d, "handLeft", 5);
            d.Tap("btnStartTest");
            // stopped while it runs (6 s), once its data came in (the unit shows beside a current value)
            Assert.True(d.WaitFor(() => d.Find("unit").Visibility == ViewStates.Visible, 15000), d.Show());
            d.Tap("btnStartTest");
            Assert.True(d.Show().Contains("L1 test stopped"), d.Show());
            Assert.Contains("btnStartTest Button \"Save and skip\"", d.Show());

            d.Tap("btnReset");
            Assert.Contains("btnStartTest Button \"Start test L1\"", d.Show());
            Assert.DoesNotContain("btnReset", d.Show());
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => Sent(simulator, 2) == 2 && d.Find("unit").Visibility == ViewStates.Visible, 15000), d.Show());
        }

        [Fact]
        public void TestFedDevice_LowBattery_IconOfItsLevelInRed()
        {
            var simulator = FeedDevice();
            simulator.Battery = 15;
            var d = Start();
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("txtBattery TextView \"15%\""), 15000), d.Show());
            Assert.Contains("deviceBattery ImageView (bt10)", d.Show());
            Assert.Equal((int)Zenvafen.Ralvolor.Droid.Helpers.ColorHelper.LowBatteryColor, d.Find<Android.Widget.TextView>("txtBattery").CurrentTextColor);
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
            // the meter is listed at once (the service scans from start): act after the screen's check, which closes any popup
            TapThenAfterBluetoothCheck<Zenvafen.Ralvolor.Droid.Views.ConnectionView>(d, "btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"Connected\""), 15000), d.Show());

            d.Tap("ralvolorItem");
            Assert.Contains("Do you want to disconnect this device?", d.Show());
            d.Tap("btnDisconnectYes");
            // the row leaves "Connected" at once; the device's drop comes later and ends in the rescan that clears the press's mark
            Assert.True(d.WaitFor(() => !Zenvafen.Ralvolor.Core.ViewModels.ConnectionViewModel.IsDisconnectByPress && !d.Show().Contains("\"Connected\""), 10000), d.Show());
            Assert.DoesNotContain("80", d.Show());

            // Start checks the parameters first, then the connection.
            TapThenAfterBluetoothCheck<Zenvafen.Ralvolor.Droid.Views.TestParameterView>(d, "btnContinue");
            // resumed: a popup shows only on a visible screen
            Assert.True(d.WaitFor(() => d.Current is Zenvafen.Ralvolor.Droid.Views.TestParameterView v && v.IsVisible && d.Show().Contains("\"START TEST\"")), d.Show());
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("Please choose all test parameters.")), d.Show());
            d.Tap("buttonTpPopupOk");
            d.Tap("sequenceAlternative");
            d.Tap("handLeft");
            d.Tap("btnStartTest");
            Assert.True(d.WaitFor(() => d.Show().Contains("No device is connected.")), d.Show());
        }

        [Fact]
        public void ALaterStartConnectsToTheLastUsedMeterInRange()
        {
            FeedDevice();
            var root = NewRoot();
            var d = Start(root);
            d.Tap("btnAgree");
            Assert.True(d.WaitFor(() => d.Show().Contains("RALVOLOR 7"), 15000), d.Show());
            d.Tap("ralvolorItem");
            Assert.True(d.WaitFor(() => d.Show().Contains("\"Connected\""), 15000), d.Show());

            // the app stored the meter; started again with it in range, it connects by itself
            var next = Start(root);
            Assert.True(next.WaitFor(() => next.Show().Contains("\"Connected\""), 15000), next.Show());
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
        public void TheDualSwitch_BothAfterRight_ActivatesTheLeftSideAndBothAgainStaysBoth()
        {
            // No layout holds the switch: it is made as the inflater makes it, in dual mode.
            var d = Start();
            var control = new Zenvafen.Ralvolor.Droid.Controls.SwitchControl(d.Current,
                new Android.Util.XmlAttributeSet(System.Xml.Linq.XElement.Parse("<SwitchControl isSelectedOnlyOne=\"false\"/>")));
            control.State = Zenvafen.Ralvolor.Core.Enum.SwitchToggleState.Right;
            control.State = Zenvafen.Ralvolor.Core.Enum.SwitchToggleState.Both;
            Assert.Equal(Zenvafen.Ralvolor.Core.Enum.SwitchToggleState.Both, control.State);
            Assert.Equal("ToggleSwitchLeftStateActive", control.GetChildAt(0).Background.ResourceName);
            // both again changes nothing: both buttons still show as active, so the state stays both
            control.State = Zenvafen.Ralvolor.Core.Enum.SwitchToggleState.Both;
            Assert.Equal(Zenvafen.Ralvolor.Core.Enum.SwitchToggleState.Both, control.State);
        }

        [Fact]
        public void Export_WritesCsvAndPdf_InvalidAddressAndRefusingSmtpShowTheErrors()
        {
            var simulator = FeedDevice();
            simulator.ForceGrams = i => (ushort)(40 * i);
            // No SMTP server listens on the port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            SendEmailHelper.SmtpHost = "127.0.0.1";
            SendEmailHelper.SmtpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var d = Start();
            // The export folder is made under MyDocuments: the app's Personal folder, which the host gives it.
            var documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            OpenTest(d, "handLeft", 3);
            // Six measurements run to their end (0, 0.04, 0.08 … 5.96 kg).
            foreach (var name in new[] { "L1", "L2", "L3", "R1", "R2", "R3" })
            {
                Assert.True(d.WaitFor(() => d.Show().Contains("\"Start test " + name), 15000), d.Show());
                d.Tap("btnStartTest");
            }
            // Both hands' averages without the marker, with the average of the maxima.
            var average = "item_value TextView \"3.0\"\n  item_unit TextView \"kg\"\n  item_max TextView \"6.0\"";
            Assert.True(d.WaitFor(() => d.Show().Split(average).Length == 3, 15000), d.Show());

            d.Tap("uploadBtn");
            Assert.Contains("receiveEmailTitle TextView \"Receiver e-mail\"", d.Show());
            d.Type("txtReceiverEmail", "doctor.clinic.example");
            d.Type("txtPatientNumber", "P7");
            Assert.Matches(@"resultFileName TextView ""RALVOLOR \d\d_\d\d_\d\d \d\d_\d\d  P7""", d.Show());
            d.Tap("btnUploadOk");
            Assert.Contains("The e-mail address is not valid.", d.Show());
            Assert.Empty(Directory.GetDirectories(documents));

            d.Type("txtReceiverEmail", "doctor@clinic.example");
            d.Tap("btnUploadOk");
            // the upload's worker goes on to store the address after the message: wait for that too
            Assert.True(d.WaitFor(() => d.Show().Contains("No network connection. Please try again later.") && Zenvafen.Ralvolor.Core.Localization.Localizer.LastReceiverEmail() == "doctor@clinic.example"), d.Show());

            var folder = Directory.GetDirectories(documents).Single();
            var csv = File.ReadAllLines(Directory.GetFiles(folder, "RALVOLOR_*_P7.csv").Single());
            Assert.StartsWith("RALVOLOR ID,RALVOLOR 7 ,", csv[0]);
            Assert.Contains(csv, l => l.StartsWith("Round duration,3,"));
            Assert.StartsWith("L1 Count,150,L1 Data_0,0,L1 Data_1,0.04,", csv.First(l => l.StartsWith("L1 Count")));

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
    }
}
