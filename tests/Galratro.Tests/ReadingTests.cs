using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class ReadingTests
    {
        private static readonly DateTime Begin = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static void seed(string hid, string kind, string day, string fields)
        {
            TestServer.Store.Add("readings." + hid + "." + kind, "{ \"id\": \"" + kind + day + "\", \"guid\": \"g-" + kind + day + "\", \"date_time\": \"2024-01-" + day + "T08:00:00Z\", " + fields + " }");
        }

        [Fact]
        public void HistoryComesFromTheServerAndFromTheLocalCopyWhenOffline()
        {
            var core = Run.SignedIn();
            var hid = core.CurrentUser.Hid;
            seed(hid, "bp", "02", "\"sys\": \"120\", \"dia\": \"80\"");
            seed(hid, "bp", "03", "\"sys\": \"150\", \"dia\": \"95\"");
            seed(hid, "bp", "20", "\"sys\": \"110\", \"dia\": \"70\"");

            var remote = (IList<BloodPressure>)Run.Call(h => core.values<BloodPressure>(core.CurrentUser, Begin, Begin.AddDays(7), true, h));
            Assert.Equal(new double[] { 150, 120 }, remote.Select(v => v.sys));

            var address = RemoteServiceRepository.BASE_ADDRESS;
            RemoteServiceRepository.BASE_ADDRESS = "http://127.0.0.1:9";
            try
            {
                var local = (IList<BloodPressure>)Run.Call(h => core.values<BloodPressure>(core.CurrentUser, Begin, Begin.AddDays(7), true, h));
                Assert.Equal(new double[] { 150, 120 }, local.Select(v => v.sys));
            }
            finally
            {
                RemoteServiceRepository.BASE_ADDRESS = address;
            }
        }

        [Fact]
        public void TablesAndChartsShowTheRange()
        {
            var core = Run.SignedIn();
            var hid = core.CurrentUser.Hid;
            seed(hid, "bp", "04", "\"sys\": \"128\", \"dia\": \"82\"");
            seed(hid, "bp", "05", "\"sys\": \"135\", \"dia\": \"88\"");

            var table = new MeasureValueTableViewModel(core) { Owner = core.CurrentUser };
            var updated = new ManualResetEventSlim();
            table.DataUpdated += (s, e) => updated.Set();
            table.reload(typeof(BloodPressure), Begin, Begin.AddDays(7));
            Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(2, table.values.Count);

            var chart = new BPLineChartViewModel(core) { Begin = Begin, End = Begin.AddDays(7), Duration = Duration.Week };
            chart.Values = table.values;
            var canvas = new RecordingCanvas();
            chart.draw(canvas);
            Assert.Contains(canvas.Calls, c => c.StartsWith("path 2"));
        }

        [Fact]
        public void ReadingsEditedAfterAMeasurementAreSynced()
        {
            var core = Run.SignedIn();
            var reading = new BloodSugar { guid = Guid.NewGuid().ToString(), date_time = DateTime.UtcNow.AddHours(-1), bg = 105, timeSlot = "AC" };
            reading.id = "LOCAL-" + reading.guid;
            Run.Call(h => core.updateValues(new List<object> { reading }, h));

            var stored = TestServer.Store.Get("readings." + core.CurrentUser.Hid + ".bg").Single();
            Assert.Equal(reading.guid, (string)stored["guid"]);
            var local = core.getValueByGuid<BloodSugar>(reading.guid);
            Assert.Equal("true", local.isSync);
            Assert.Equal((string)stored["id"], local.id);

            Run.Call(h => core.setTimeSlot(local.id, "PC", h));
            Assert.Equal("PC", (string)TestServer.Store.Get("readings." + core.CurrentUser.Hid + ".bg[0].timeSlot"));
        }

        [Fact]
        public void QrCodeReadingsAreImportedAndUploaded()
        {
            var core = Run.SignedIn();
            var result = (IList<MeasureValue>)Run.Call(h => core.setMeasureValueFromJson(
                "{\"imei\":\"8600\",\"cmdtype\":\"IBP\",\"date\":\"20240105 083000\",\"systolic\":132,\"diastolic\":85,\"heart\":71}", h));
            Assert.Equal(new[] { "BLOOD_PRESSURE", "PULSE" }, result.Select(v => v.type));
            Assert.Equal(132, ((BloodPressure)result[0]).sys);

            var zero = (IList<MeasureValue>)Run.Call(h => core.setMeasureValueFromJson("{\"cmdtype\":\"IBP\",\"systolic\":0,\"diastolic\":85,\"heart\":71}", h));
            Assert.Empty(zero);
            Assert.True(SpinWait.SpinUntil(() => TestServer.Store.Get("readings." + core.CurrentUser.Hid + ".bp") != null, TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void HealthAnalysisSummarisesTheRange()
        {
            var core = Run.SignedIn();
            var hid = core.CurrentUser.Hid;
            seed(hid, "bg", "02", "\"bg\": \"95\", \"timeSlot\": \"AC\"");
            seed(hid, "bg", "03", "\"bg\": \"150\", \"timeSlot\": \"AC\"");
            var done = new System.Threading.Tasks.TaskCompletionSource<HealthAnalysis>();
            core.getHealthAnalysis(Begin, Begin.AddDays(7), core.CurrentUser, new AppResultHandler<HealthAnalysis> { Success = r => done.SetResult(r), Fail = e => done.SetException(e) });
            var analysis = done.Task.Result;
            Assert.Equal(122.5, analysis.bg_ac.avg);
            Assert.Equal(50, analysis.bg_ac.high);
        }
    }
}
