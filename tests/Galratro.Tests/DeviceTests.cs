/*
 * Exercises device binding against the test server through the core. It covers which models can be
 * registered, how a binding is stored and removed, step-source detection, the partners' OAuth
 * links, the NB-IoT SIM check and the account's health services. Bindings are kept in the list at
 * equipment.<hid>, each with a connect_code. Every test starts from a signed-in core, and the ones
 * that bind call init first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            // Registering FORA_P80 is expected to fail through the handler.
            Assert.NotNull(Run.Failure(h => core.registryDevice(DeviceIdentifier.FORA_P80, "SN-1", "SN-1", h)));

            var bound = (Device)Run.Call(h => core.registryDevice(DeviceIdentifier.FORA_D40G, "SN-42", "SN-42", h));
            // The first binding lands at index 0 of the user's equipment list, with the serial as
            // its connect_code.
            Assert.Equal("SN-42", (string)TestServer.Store.Get("equipment." + core.CurrentUser.Hid + "[0].connect_code"));
            Assert.Contains(core.ConnectedDevices, d => d.id == DeviceIdentifier.FORA_D40G);
            Run.Call(h => core.unregistryDevice(DeviceIdentifier.FORA_D40G, "SN-42", h));
            // Unbinding leaves an empty list rather than no list, which Assert.Empty needs.
            Assert.Empty((IEnumerable<Newtonsoft.Json.Linq.JToken>)TestServer.Store.Get("equipment." + core.CurrentUser.Hid));

            // The Garmin confirm URL ends with the user's hid as its query.
            Assert.EndsWith("/oauth/garmin?hid=" + core.CurrentUser.Hid, core.getGarminOauthConfirmUrl(new AppResultHandler()));
            Assert.Contains("/oauth/xiaomi", core.getXiaomiConfirmUrl(new AppResultHandler()));
        }

        [Fact]
        public void ABloodPressureMeterIsNoStepSourceAndItAndAGarminAreUnbound()
        {
            var core = Run.SignedIn();
            Run.Call(h => core.init(h));
            Run.Call(h => core.registryDevice(DeviceIdentifier.eBPM200PT, "BP-7", "BP-7", h));
            // A blood-pressure meter alone does not make step tracking start, while a Garmin does.
            Assert.False(core.getStepDeviceStartState());
            Run.Call(h => core.unregistryDevice(DeviceIdentifier.eBPM200PT, "BP-7", h));

            Run.Call(h => core.registryDevice(DeviceIdentifier.GARMIN, "G-1", "G-1", h));
            Assert.True(core.getStepDeviceStartState());
            Run.Call(h => core.unregistryDevice(DeviceIdentifier.GARMIN, "G-1", h));
            Assert.Empty((IEnumerable<Newtonsoft.Json.Linq.JToken>)TestServer.Store.Get("equipment." + core.CurrentUser.Hid));
            Assert.DoesNotContain(core.ConnectedDevices, d => d.id == DeviceIdentifier.GARMIN);
        }

        /// <summary>The NB-IoT meter's SIM check (its success is walked through the binding screen) refuses a card the
        /// carrier reports not in use, naming its status, and a meter whose SIM is not on file.</summary>
        [Theory]
        [InlineData("IMEI-7", "5", "CMP_STAUS_PAUSE_SUSPEND")]
        [InlineData("IMEI-NONE", "3", null)]
        public void NbIotSimCheckRefusesAnInactiveOrUnknownCard(string meter, string lifecycle, string status)
        {
            var core = Run.SignedIn();
            Run.Call(h => core.init(h));
            // IMEI-7 is mapped to a card number, and that card's record holds the lifecycle under
            // test. IMEI-NONE has no mapping at all.
            TestServer.Store.Put("sims.IMEI-7", "\"0912000777\"");
            TestServer.Store.Put("cards.0912000777", "{ \"info\": { \"MSISDN\": \"0912000777\", \"LIFECYCLE\": " + lifecycle + " }, \"gprs\": { \"MSISDN\": \"0912000777\", \"FLOW_USAGE\": 1.5, \"OFFER_FLOW\": 30 } }");
            var model = new BindNBIOTViewModel(core, DeviceIdentifier.FORA_NB_IOT);
            // Only the first callback counts. Success sets null and failure sets its message, so a
            // success fails the comparison below. The wait allows 20 seconds.
            var refused = new System.Threading.Tasks.TaskCompletionSource<string>();
            model.CheckCMPSuccessful = (s, info) => refused.TrySetResult(null);
            model.CheckCMPFail = (s, message) => refused.TrySetResult(message);

            model.CheckCMP(meter);
            Assert.True(refused.Task.Wait(TimeSpan.FromSeconds(20)));
            // An unknown SIM expects the HPC text. An inactive one expects the
            // NBIOT_DEVICE_CAN_NOT_USE format filled with the status text, so lifecycle 5 gives
            // the CMP_STAUS_PAUSE_SUSPEND text.
            Assert.Equal(status == null ? core.lang("HPC") : string.Format(core.lang("NBIOT_DEVICE_CAN_NOT_USE"), core.lang(status)), refused.Task.Result);
        }

        [Fact]
        public void HealthServicesComeFromTheAccount()
        {
            var core = Run.SignedIn();
            // Add appends one record to the user's health_services list, and Single checks that
            // the view model returns exactly that one.
            TestServer.Store.Add("health_services." + core.CurrentUser.Hid, "{ \"title\": \"Home nursing\", \"serial\": \"HS-1\", \"state\": \"1\" }");
            var services = (IList<HealthService>)Run.Call(h => new HealthServiceViewModel(core).getHealthService(h));
            Assert.Equal("HS-1", services.Single().serial);
        }
    }
}
