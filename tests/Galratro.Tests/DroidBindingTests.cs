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
            TestServer.Store.Put("sims.IMEI-9", "\"0912000999\"");
            TestServer.Store.Put("cards.0912000999", "{ \"info\": { \"MSISDN\": \"0912000999\", \"LIFECYCLE\": 3 }, \"gprs\": { \"MSISDN\": \"0912000999\", \"FLOW_USAGE\": 1.5, \"OFFER_FLOW\": 30 } }");
            var d = DroidHost.Start();
            DroidHost.LogInHome(d, m.Account, "secret123");

            d.Select("TabHost", 4);
            d.WaitFor(() => d.Find("btnDeviceMeasure") != null, 20000);
            d.Tap("btnDeviceMeasure");
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity && d.Find<ListView>("listDevices").Count == 2, 20000), d.Show());
            d.Select("listDevices", 0);
            Assert.True(d.WaitFor(() => d.Current is BindForaBleDeviceActivity, 20000), d.Show());
            d.Back();
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity && d.Find<ListView>("listDevices").Count == 2, 20000), d.Show());
            d.Select("listDevices", 1);
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity), d.Show());

            ZXingScannerFragment.CodeBeforeCamera = "IMEI-9";
            d.Tap("btnScan");
            Assert.True(d.WaitFor(() => d.Current is BindNBIOTActivity && d.Find<EditText>("edtSerialNo").Text == "IMEI-9", 20000), d.Show());
            d.Tap("btnBind");
            Assert.True(d.WaitFor(() => d.Current is MeasureDevicesActivity, 20000), d.Show());
            Assert.Contains(TestServer.Store.Get("equipment." + m.Hid), e => (string)e["connect_code"] == "IMEI-9");
        }
    }
}
