/*
 * Reaches view models through App.ViewModelLocator after the host has started, and checks their
 * rules by executing their commands. The cylinder cutout view model is also fed raw messages
 * through ParseMessage. FedVehicle supplies the connected module and records every UI message
 * response the view model sends back, so each rule is checked both on the view model and on the
 * engine.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Droid;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using Dorvodor.Xvds;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>Rules of the core view models, reached through the app's view-model locator.</summary>
    public class CoreRuleTests
    {
        /// <summary>
        /// Only an accepted version of exactly "1.0" skips the intro. No acceptance and an older
        /// acceptance both lead to the intro.
        /// </summary>
        [Theory]
        [InlineData(null, typeof(IntroActivity))]
        [InlineData("0.9", typeof(IntroActivity))]
        [InlineData("1.0", typeof(ScanVehicleActivity))]
        public void LaunchingShowsTheIntroUntilTheTermsAreAcceptedForThisVersion(string acceptedVersion, System.Type expected)
        {
            var d = TorlalorHost.Start();
            var prefs = SimpleIoc.Default.GetInstance<IUserPreferences>();
            prefs.TermsOfServiceAcceptedVersion = acceptedVersion;

            App.ViewModelLocator.SplashViewModel.LaunchAppCommand.Execute(null);
            // The launch command queues its navigation, so the UI queue is pumped before the
            // current screen is checked.
            d.Pump();

            Assert.IsType(expected, d.Current);
        }

        [Fact]
        public void CylinderCutoutTogglesACylinderOnlyWhenTheModuleAcceptsAndKeepsItWhenRefused()
        {
            var d = TorlalorHost.Start();
            var vehicle = new FedVehicle();
            vehicle.Connect();
            var vm = App.ViewModelLocator.DiagTestCylinderCutoutViewModel;
            // The first datapoint of the first diagnostics category on the first module is the
            // cylinder cutout test point that FedVehicle defines.
            var testDatapoint = vehicle.Client.Modules[0].GetCategories(XvdsCategoryType.Diagnostics)[0].GetDatapoints()[0];
            vm.Test = new DiagnosticTest(testDatapoint, DiagnosticTestType.CylinderCutout);
            var states = new List<CylinderState>();
            vm.ToggleCylinderResponseReceived += (s, e) => states.Add(e);

            // The message is parsed before the screen appears, so the test is already described
            // when the start command runs.
            vm.ParseMessage("201§950§100§0§4");
            vm.ViewWillAppearCommand.Execute(null);  // starts the test: all cylinders enabled
            Assert.Contains("0:207", vehicle.Responses);
            vm.ParseMessage("206");
            Assert.Equal(4, states.Count);
            // Cleared so that the following assertions count only the states reported for the
            // toggles.
            states.Clear();

            // The command takes a zero-based index. It is sent to the module as 2, while the
            // failure toast below names cylinder #3.
            vm.ToggleCylinderCommand.Execute(2);
            Assert.Contains("0:207§2§1", vehicle.Responses);
            vm.ParseMessage("206");
            Assert.False(Assert.Single(states).Enabled);

            vm.ToggleCylinderCommand.Execute(2);
            // On 217 the state reported for the cylinder stays disabled, as after the previous
            // toggle, and a toast reports the failure.
            vm.ParseMessage("217");
            Assert.False(states[1].Enabled);
            Assert.Contains("Failed to toggle state for cylinder #3", d.Toasts);
        }
    }
}
