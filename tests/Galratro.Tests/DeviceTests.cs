using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void MeterAndSportDevicesAreBoundAndUnbound()
        {
            var core = Run.SignedIn();
            Run.Call(h => core.init(h));
            Assert.NotNull(Run.Failure(h => core.registryDevice(DeviceIdentifier.FORA_P80, "SN-1", "SN-1", h)));

            var bound = (Device)Run.Call(h => core.registryDevice(DeviceIdentifier.FORA_D40G, "SN-42", "SN-42", h));
            Assert.Equal("SN-42", (string)TestServer.Store.Get("equipment." + core.CurrentUser.Hid + "[0].connect_code"));
            Assert.Contains(core.ConnectedDevices, d => d.id == DeviceIdentifier.FORA_D40G);
            Run.Call(h => core.unregistryDevice(DeviceIdentifier.FORA_D40G, "SN-42", h));
            Assert.Empty((IEnumerable<Newtonsoft.Json.Linq.JToken>)TestServer.Store.Get("equipment." + core.CurrentUser.Hid));

            Assert.EndsWith("/oauth/garmin?hid=" + core.CurrentUser.Hid, core.getGarminOauthConfirmUrl(new AppResultHandler()));
            Assert.Contains("/oauth/xiaomi", core.getXiaomiConfirmUrl(new AppResultHandler()));
        }

        [Fact]
        public void NbIotMeterChecksItsCarrierSimCard()
        {
            var core = Run.SignedIn();
            Run.Call(h => core.init(h));
            TestServer.Store.Put("sims.IMEI-7", "\"0912000777\"");
            TestServer.Store.Put("cards.0912000777", "{ \"info\": { \"MSISDN\": \"0912000777\", \"LIFECYCLE\": 3 }, \"gprs\": { \"MSISDN\": \"0912000777\", \"FLOW_USAGE\": 1.5, \"OFFER_FLOW\": 30 } }");
            var model = new BindNBIOTViewModel(core, DeviceIdentifier.FORA_NB_IOT);
            var done = new ManualResetEventSlim();
            GprsUsageInfo usage = null;
            bool failed = false;
            model.CheckCMPSuccessful = (s, info) => { usage = info; done.Set(); };
            model.CheckCMPFail = (s, message) => { failed = true; done.Set(); };

            model.CheckCMP("IMEI-7");
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(30, usage.OfferFlow);
            Assert.Equal(3, usage.Status);
            Assert.False(failed);

            TestServer.Store.Put("cards.0912000777.info.LIFECYCLE", "5");
            done.Reset();
            model.CheckCMP("IMEI-7");
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.True(failed);
        }

        [Fact]
        public void HealthServicesComeFromTheAccount()
        {
            var core = Run.SignedIn();
            TestServer.Store.Add("health_services." + core.CurrentUser.Hid, "{ \"title\": \"Home nursing\", \"serial\": \"HS-1\", \"state\": \"1\" }");
            var services = (IList<HealthService>)Run.Call(h => new HealthServiceViewModel(core).getHealthService(h));
            Assert.Equal("HS-1", services.Single().serial);
        }
    }
}
