/*
 * Drives the Android app through its measuring-device screens against the test server's store. The
 * tests open binding screens from the device list, bind and delete an NB-IoT meter by a scanned or
 * typed serial, and check that a recycled list row acts on its own meter. They also check that a
 * message link opens the measuring screen and that the slot picked in a reopened add dialog is the
 * one the meter is added with. Each test seeds the store through Run.Member and Put or Add before
 * DroidHost.Start, signs in with LogInHome, then taps widgets by id and waits on the current
 * activity or the Show dump.
 */
using System.Linq;
using Android.Widget;
using galratro.droid;
using Xunit;
using ZXing.Mobile;

namespace Galratro.Tests
{
    public class DroidBindingTests
    {
        [Fact]
        public void TheMeasuringDevicesOpenTheirBindingScreensAndAnNbIotMeterIsBoundByItsScannedSerial()
        {
            var m = Run.Member();
            // The serial IMEI-9 leads to the number 0912000999 through the sims entry, and that
            // number leads to the card's info and data-flow figures through the cards entry, which
            // the bind dialog shows later.
            TestServer.Store.Put("sims.IMEI-9", "\"0912000999\"");
            TestServer.Store.Put("cards.0912000999", "{ \"info\": { \"MSISDN\": \"0912000999\", \"LIFECYCLE\": 3 }, \"gprs\": { \"MSISDN\": \"0912000999\", \"FLOW_USAGE\": 1.5, \"OFFER_FLOW\": 30 } }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");

            // Tab 4 holds the device-measure button, which only appears once that tab's page is
            // built.
            d.Select("TabHost", 4);
            d.WaitFor(() => d.Find("btnDeviceMeasure") != null, 20000);
            d.Tap("btnDeviceMeasure");
            // Three rows are expected in the device list. Row 0 opens the BLE binding screen and
            // row 1 the NB-IoT one, and Back must return to the same three-row list.
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity && d.Find<ListView>("listDevices").Count == 3, 20000), d.Show());
            d.Select("listDevices", 0);
            Assert.True(d.WaitFor(() => d.Current is BindForaBleDeviceActivity, 20000), d.Show());
            d.Back();
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity && d.Find<ListView>("listDevices").Count == 3, 20000), d.Show());
            d.Select("listDevices", 1);
            // No timeout is passed here, so WaitFor's own default applies.
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity && d.Find<TextView>("title").Text == "FORA NB-IoT"), d.Show());

            // Set before the tap, this makes the scanner fragment yield IMEI-9 as its code, which
            // the next wait expects to find in edtSerialNo.
            ZXingScannerFragment.CodeBeforeCamera = "IMEI-9";
            d.Tap("btnScan");
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity && d.Find<EditText>("edtSerialNo").Text == "IMEI-9", 20000), d.Show());
            d.Tap("btnBindTutorial");
            // The tutorial button opens a web view whose dump must contain the core's NB-IoT
            // binding video address.
            Assert.True(d.WaitFor(() => d.Current is WebViewActivity && d.Show().Contains(galratro.application.AppCore.FENVELIA_NB_IOT_BINDDING_VIDEO_URL)), d.Show());
            d.Back();
            d.Tap("btnBind");
            // the card's number, status and data, then the meter listed; the server has it on OK
            Assert.True(d.WaitFor(() => d.Dialog != null && d.Show().Contains("0912000999\n門號狀態：使用期\n門號總流量：30MB\n已使用流量：1.5MB\n剩餘流量：28.5MB"), 20000), d.Show());
            d.Tap("positive");
            // After OK the serial must already be listed on the binding screen, before finish is
            // tapped.
            Assert.Contains("\"IMEI-9\"", d.Show());
            d.Tap("btn_finish_binding");
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity, 20000), d.Show());
            // The member's equipment list on the server, keyed by Hid, must hold an entry whose
            // connect_code is the bound serial.
            Assert.Contains(TestServer.Store.Get("equipment." + m.Hid), e => (string)e["connect_code"] == "IMEI-9");

            d.Select("listDevices", 1);
            // Reopening row 1 shows the bound serial, and deleting it then finishing must leave
            // the member's server equipment list empty.
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity && d.Show().Contains("\"IMEI-9\"")), d.Show());
            d.Tap("btnDelete");
            d.Tap("btn_finish_binding");
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity, 20000), d.Show());
            // The cast makes Assert.Empty treat the stored JSON as a sequence of tokens.
            Assert.Empty((System.Collections.Generic.IEnumerable<Newtonsoft.Json.Linq.JToken>)TestServer.Store.Get("equipment." + m.Hid));
        }

        [Fact]
        public void ARowRecycledForAnotherNbIotMeterShowsAndDeletesThatMeter()
        {
            var m = Run.Member();
            foreach (var n in new[] { "7", "8" })
            {
                // Each pass seeds one meter; for n "7" the key "sims.IMEI-7" maps to "0912000007"
                // and the card under that number gets the same flow figures as in the first test.
                TestServer.Store.Put("sims.IMEI-" + n, "\"091200000" + n + "\"");
                TestServer.Store.Put("cards.091200000" + n, "{ \"info\": { \"MSISDN\": \"091200000" + n + "\", \"LIFECYCLE\": 3 }, \"gprs\": { \"MSISDN\": \"091200000" + n + "\", \"FLOW_USAGE\": 1.5, \"OFFER_FLOW\": 30 } }");
            }
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            d.Select("TabHost", 4);
            d.WaitFor(() => d.Find("btnDeviceMeasure") != null, 20000);
            d.Tap("btnDeviceMeasure");
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity && d.Find<ListView>("listDevices").Count == 3, 20000), d.Show());
            d.Select("listDevices", 1);
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity, 20000), d.Show());
            // Each pass types a serial, binds it, waits for the card dialog and confirms, so
            // listBindDevice ends with two rows in bind order.
            foreach (var serial in new[] { "IMEI-7", "IMEI-8" })
            {
                d.Type("edtSerialNo", serial);
                d.Tap("btnBind");
                Assert.True(d.WaitFor(() => d.Dialog != null && d.Show().Contains("剩餘流量"), 20000), d.Show());
                d.Tap("positive");
            }
            var list = d.Find<ListView>("listBindDevice");
            Assert.Equal(2, list.Count);

            // scrolled, the list hands the first row's view to the second meter
            var row = list.RawAdapter.GetView(1, list.RowAt(0), list);
            // The row's view was made for IMEI-7; handed to position 1 it must now show IMEI-8,
            // and its delete button must remove IMEI-8, leaving one row that shows IMEI-7.
            Assert.Equal("IMEI-8", row.FindViewById<TextView>(Resource.Id.txt_sn_userclient).Text);
            row.FindViewById<ImageButton>(Resource.Id.btnDelete).PerformClick();
            Assert.True(d.WaitFor(() => list.Count == 1 && d.Show().Contains("\"IMEI-7\""), 20000), d.Show());
        }

        [Fact]
        public void AMessageLinkingToTheMeasuringScreenOpensTheMeasuringDevices()
        {
            var m = Run.Member();
            // The message's link names the MEASURE screen; selecting the message in the
            // interaction list must open the measuring devices.
            TestServer.Store.Add("messages." + m.Hid, "{ \"id\": \"m1\", \"date_time\": \"2026-12-01T08:00:00Z\", \"fromName\": \"Mum\", \"header\": \"Measure\", \"body\": \"time to measure\", \"link\": \"galratro://show?ui=MEASURE\" }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            Assert.True(d.WaitFor(() => d.Show().Contains("time to measure"), 20000), d.Show());
            d.Select("lv_interactGround", 0);
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity, 20000), d.Show());
        }

        [Fact]
        public void ASlotPickedAgainInTheReopenedAddDialogIsTheSlotTheMeterIsAddedWith()
        {
            var m = Run.Member();
            // The initial device list is saved before an IR40 entry is added for startup, and it
            // is written back after sign-in.
            var devices = TestServer.Store.Get("initial.devices");
            TestServer.Store.Add("initial.devices", "{ \"id\": \"FORA_IR40\", \"protocol\": \"BLE\", \"connect_code\": \"BLE_DEVICE\", \"name\": \"FORA\", \"desc\": \"IR40\", \"model\": \"IR40\", \"type\": \"1\" }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");
            TestServer.Store.Put("initial.devices", devices.ToString());
            // The binding screen is started directly with the IR40 model id as its extra, and a
            // dialog must be up when it appears.
            d.Current.StartActivity(new Android.Content.Intent(d.Current, typeof(BindAPIActivity)).PutExtra(BindAPIActivity.INT_DEVICE_MODEL, (int)galratro.domain.DeviceIdentifier.FORA_IR40));
            Assert.True(d.WaitFor(() => d.Current is BindAPIActivity && d.Dialog != null, 20000), d.Show());
            // the server has no intro for the model
            d.Tap("positive");

            // slot 3 picked, the dialog cancelled; reopened, the field shows the saved slot 1 and slot 3 is confirmed again
            d.Tap("新增其他裝置");
            d.Tap("EditText#1");
            d.Check("rbUser3");
            d.Tap("btnConfirm");
            // Confirm writes slot 3 into the field. After the dialog is cancelled and reopened,
            // the field must read 1 again, so the cancelled pick was not kept as the saved slot.
            Assert.Equal("3", d.Find<EditText>("EditText#1").Text);
            d.Tap("negative");
            d.Tap("新增其他裝置");
            Assert.Equal("1", d.Find<EditText>("EditText#1").Text);
            d.Tap("EditText#1");
            d.Tap("btnConfirm");
            d.Type("EditText#0", "udid=AB123");
            d.Tap("positive");
            // The added meter's code joins the typed udid and the confirmed slot, so
            // "udid=AB123/3" in the dump shows slot 3 was the one used.
            Assert.True(d.WaitFor(() => d.Show().Contains("\"udid=AB123/3\"")), d.Show());
        }
    }
}
