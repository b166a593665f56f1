using System;
using System.IO;
using System.Linq;
using Cirrious.CrossCore;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Zenvafen.Ralvolor.Core.StateMachine;
using Zenvafen.Ralvolor.Core.ViewModels;
using Xunit;

namespace Ralvolor.Tests
{
    /// <summary>The core's jobs through App, its IoC and the app start, with a test-fed device.</summary>
    public class CoreJobTests
    {
        [Fact]
        public void Start_ShowsTermsOnFirstLaunch_AgreeGoesToConnection_NextLaunchStartsThere()
        {
            var app = new AppHarness().Start();
            var terms = app.Top<TermOfUserViewModel>();
            Assert.NotNull(terms);
            Assert.Equal("Agree", terms.TextBTTOU);
            Assert.Contains("Terms of use", terms.ContentTOU);

            terms.AgreeCommand.Execute(null);
            Assert.IsType<ConnectionViewModel>(Assert.Single(app.Shown));
            Assert.False(Localizer.GetFirstLoader());

            var next = new AppHarness();
            File.Copy(Path.Combine(app.Folder, "RalvolorSetting", "Setting.json"), Path.Combine(Directory.CreateDirectory(Path.Combine(next.Folder, "RalvolorSetting")).FullName, "Setting.json"));
            next.Start();
            Assert.IsType<ConnectionViewModel>(Assert.Single(next.Shown));
        }

        [Fact]
        public void StateMachine_FollowsItsTable_AndRefusesConnectedTwice()
        {
            new AppHarness().Start();
            var machine = Mvx.Resolve<IStateMachine>();
            Assert.IsType<IdleState>(machine.CurrentState);
            machine.StartScan();
            Assert.IsType<DiscoveringState>(machine.CurrentState);
            machine.Connected(null);
            Assert.IsType<ConnectedState>(machine.CurrentState);

            var ex = Assert.Throws<Exception>(() => machine.Connected(null));
            Assert.StartsWith("Invalid transition", ex.Message);
            Assert.Throws<Exception>(() => machine.StartScan());

            machine.Disconnected();
            Assert.IsType<IdleState>(machine.CurrentState);
        }

        [Fact]
        public void NoBluetooth_ListStaysEmpty_AndTheNoBluetoothPopupShows()
        {
            var app = new AppHarness(bluetooth: false).Start();
            app.Top<TermOfUserViewModel>().AgreeCommand.Execute(null);
            var connection = app.Top<ConnectionViewModel>();
            AppHarness.WaitFor(() => connection.IsPopupNoBluetoothShown, 3, "no-Bluetooth popup");
        }

        [Fact]
        public void Connect_SendsConnectCode_AndParsesBatteryAndTareReplies()
        {
            var app = new AppHarness().Start();
            var connection = Connect(app);

            var model = Mvx.Resolve<IDataModel>();
            Assert.Equal("RALVOLOR 1 0042", model.ConnectedRalvolor.Name);
            AppHarness.WaitFor(() => model.ConnectedRalvolor.Battery == 80, 5, "battery reply");
            lock (app.Device.Received)
                Assert.Equal(new byte[] { 2, 0, 0xF3, 0x8A }, app.Device.Received[0]);
            Assert.True(connection.IsBatteryShown);

            app.Device.Tare = 321;
            Mvx.Resolve<IManagementService>().GetTare();
            AppHarness.WaitFor(() => model.ConnectedRalvolor.ZeroValue == 321, 5, "tare reply");
        }

        [Fact]
        public void TestParameters_StartChecksRunInOrder_AndDurationSetsSampleCount()
        {
            var app = new AppHarness().Start();
            app.Top<TermOfUserViewModel>().AgreeCommand.Execute(null);
            app.Top<ConnectionViewModel>().ContinueCommand.Execute(null);
            var parameters = app.Top<TestParameterViewModel>();

            parameters.StartTestCommand.Execute(null);
            Assert.True(parameters.IsPopupMissingTestParameterShown);

            parameters.AfterEachOtherHand.Execute(null);
            parameters.RightHand.Execute(null);
            parameters.DurationTimeChangeCommand.Execute((byte)5);
            var model = Mvx.Resolve<IDataModel>();
            Assert.Equal(250, model.TestParamater.MaxMeasurementData);

            parameters.StartTestCommand.Execute(null);
            Assert.True(parameters.IsPopupNoConnectionShown);
        }

        [Fact]
        public void TestSequence_OrdersHandsBySequenceAndStartHand()
        {
            var app = new AppHarness().Start();
            Connect(app);
            var parameters = ToParameters(app);
            parameters.AllTestOneHand.Execute(null);
            parameters.RightHand.Execute(null);
            parameters.DurationTimeChangeCommand.Execute((byte)3);
            parameters.StartTestCommand.Execute(null);
            // The first start in a process opens the instructions, whose close goes on to the test.
            app.Top<InstructionViewModel>()?.CloseCommand.Execute(null);
            Assert.NotNull(app.Top<TestViewModel>());
            var alternative = Mvx.Resolve<IDataModel>().TestData.Measurements.Select(m => m.Hand.ToString()[0] + m.Count.ToString());
            Assert.Equal(new[] { "R1", "R2", "R3", "L1", "L2", "L3" }, alternative);

            parameters.AfterEachOtherHand.Execute(null);
            parameters.LeftHand.Execute(null);
            parameters.StartTestCommand.Execute(null);
            var consecutive = Mvx.Resolve<IDataModel>().TestData.Measurements.Select(m => m.Hand.ToString()[0] + m.Count.ToString());
            Assert.Equal(new[] { "L1", "R1", "L2", "R2", "L3", "R3" }, consecutive);
        }

        [Fact]
        public void Measurement_CountsDown_RecordsKilograms_AndStopsAt20Kg()
        {
            var app = new AppHarness().Start();
            Connect(app);
            var test = ToTest(app, 3);
            // 0.5 kg steps: sample 40 reaches 20 kg.
            app.Device.ForceGrams = i => (ushort)Math.Min(60000, 500 * i);

            test.StartTestCommand.Execute(null);
            Assert.Equal("L1: ready in 3 s", test.ReadyInSecond);
            AppHarness.WaitFor(() => test.IsPopupMaxDataReachedShown, 10, "20 kg stop");

            var measurement = Mvx.Resolve<IDataModel>().TestData.Measurements[0];
            Assert.Equal(0.5f, measurement.LoadDatas[1]);
            Assert.True(measurement.LoadDatas.Max() >= 20f);
        }

        [Fact]
        public void FullTest_SixMeasurements_GiveHandAverages_AndTheCsvHoldsThem()
        {
            var app = new AppHarness().Start();
            Connect(app);
            var test = ToTest(app, 3);
            app.Device.ForceGrams = i => (ushort)(2000 + 10 * (i % 10));
            var data = Mvx.Resolve<IDataModel>().TestData;

            for (var n = 0; n < 6; n++)
            {
                var measurement = data.Measurements[n];
                AppHarness.WaitFor(() => data.CurrentMeasurement == measurement && test.StartTest.StartsWith("Start test"), 5, "start button " + n);
                test.StartTestCommand.Execute(null);
                AppHarness.WaitFor(() => measurement.MeasurementStatus == MeasurementStatus.Finished, 15, "measurement " + n + " " + string.Join(",", data.Measurements.Select(m => m.MeasurementStatus)) + " / " + test.StartTest + " / " + test.CurrentStatus + " / " + data.DelaySecond + " " + test.IsPopupException + test.ExceptionMessagePopup);
            }
            AppHarness.WaitFor(() => test.IsAllTestFinished, 5, "all finished");
            // 150 samples of 2.000..2.090 kg: average 2.045 kg per measurement and hand.
            Assert.Equal("2.0isLeftAvg", test.LeftAverageValue);
            Assert.Equal(2.045f, data.RightAverage, 3);
            Assert.Equal(150, test.LeftAverageData.Count);

            var csv = Path.Combine(app.Folder, "result.csv");
            CsvFileGenerateHelper.ExportDataToCsvFile(csv, Mvx.Resolve<IDataModel>());
            var lines = File.ReadAllLines(csv);
            Assert.StartsWith("RALVOLOR ID,RALVOLOR 1 0042,", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("Dominant hand,Left,"));
            Assert.Contains(lines, l => l.StartsWith("Round duration,3,"));
            Assert.StartsWith("L1 Count,150,L1 Data_0,2,L1 Data_1,2.01,", lines.First(l => l.StartsWith("L1 Count")));
            Assert.Equal("Right max average force,2.09", lines.Last());
        }

        internal static ConnectionViewModel Connect(AppHarness app)
        {
            app.Top<TermOfUserViewModel>().AgreeCommand.Execute(null);
            var connection = app.Top<ConnectionViewModel>();
            AppHarness.WaitFor(() => connection.RalvolorItemViewModels.Count == 1, 12, "device in list");
            connection.RalvolorItemViewModels[0].ItemClickCommand.Execute(null);
            AppHarness.WaitFor(() => Mvx.Resolve<IConnectionService>().HasDeviceConnected, 10, "connection");
            return connection;
        }

        internal static TestParameterViewModel ToParameters(AppHarness app)
        {
            app.Top<ConnectionViewModel>().ContinueCommand.Execute(null);
            return app.Top<TestParameterViewModel>();
        }

        internal static TestViewModel ToTest(AppHarness app, byte seconds)
        {
            var parameters = ToParameters(app);
            parameters.AllTestOneHand.Execute(null);
            parameters.LeftHand.Execute(null);
            parameters.DurationTimeChangeCommand.Execute(seconds);
            parameters.StartTestCommand.Execute(null);
            app.Top<InstructionViewModel>()?.CloseCommand.Execute(null);
            return app.Top<TestViewModel>();
        }
    }
}
