/*
 * Exercises the signed-in core's reading calls against the test server: a blood pressure history
 * read online and then again with the server unreachable, a history whose full refresh fails, a
 * status view model after disposal, a blood sugar reading made locally and synced, and the weight
 * figure's drawing. Run.SignedIn gives each test a fresh app whose core is signed in as a new
 * member. Two tests change the static RemoteServiceRepository.BASE_ADDRESS and put it back in a
 * finally, since later tests use the same value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.application;
using galratro.domain;
using Xunit;

namespace Galratro.Tests
{
    public class ReadingTests
    {
        /// <summary>
        /// Start of the week queried; Begin to Begin plus 7 days covers readings seeded on days 02
        /// and 03 but not on day 20.
        /// </summary>
        private static readonly DateTime Begin = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static void seed(string hid, string kind, string day, string fields)
        {
            // Id and guid come from kind and day, so kind "bp" and day "02" give id "bp02" and
            // guid "g-bp02", timestamped 08:00 UTC on that day of Begin's month.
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
            // Newest first: 150 from day 03, then 120 from day 02; day 20 is outside the week.
            Assert.Equal(new double[] { 150, 120 }, remote.Select(v => v.sys));

            var address = RemoteServiceRepository.BASE_ADDRESS;
            // No server answers at this address, so the same call must be answered from the copy
            // the first call stored locally.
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
        public void AHistoryWhoseFullRefreshFailsIsAnsweredOnceAsThatFailure()
        {
            var core = Run.SignedIn();
            // a server that answers the week asked for and fails the full history asked for next
            var week = "{ \"data\": [ { \"id\": \"bp02\", \"guid\": \"g-bp02\", \"date_time\": \"2024-01-02T08:00:00Z\", \"sys\": \"120\", \"dia\": \"80\" } ] }";
            // Binding port 0 lets the system pick a free port, which is released so HttpListener
            // can take it.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var address = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var listener = new System.Net.HttpListener())
            {
                listener.Prefixes.Add(address + "/");
                listener.Start();
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        while (true)
                        {
                            var context = listener.GetContext();
                            var body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                            // A body containing start_date=2024 is the week query and gets the one
                            // reading; any other request, the full refresh, gets an err_code 500
                            // answer.
                            var reply = System.Text.Encoding.UTF8.GetBytes(body.Contains("start_date=2024") ? week : "{ \"err_code\": \"500\", \"detail\": \"busy\" }");
                            context.Response.OutputStream.Write(reply, 0, reply.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { }
                });
                var outcomes = new System.Collections.Concurrent.BlockingCollection<string>();
                var saved = RemoteServiceRepository.BASE_ADDRESS;
                RemoteServiceRepository.BASE_ADDRESS = address;
                try
                {
                    core.values<BloodPressure>(core.CurrentUser, Begin, Begin.AddDays(7), true, new AppResultHandler { Success = r => outcomes.Add("success"), Fail = e => outcomes.Add("fail") });
                    Assert.True(outcomes.TryTake(out var first, 20000));
                    Assert.Equal("fail", first);
                    // After the failure, nothing more arrives within a second, so the week's
                    // answer is not reported as a second, successful outcome.
                    Assert.False(outcomes.TryTake(out var second, 1000), second);
                }
                finally
                {
                    RemoteServiceRepository.BASE_ADDRESS = saved;
                }
            }
        }

        [Fact]
        public void AStatusViewModelLetGoNoLongerHandlesItsOwnersOverviewUpdates()
        {
            var core = Run.SignedIn();
            var model = new HealthOverviewStatusViewModel(core, core.CurrentUser.Hid);
            var changes = 0;
            model.MeasureValuesChanged += (s, e) => changes++;
            model.Dispose();
            // Raised after Dispose, so a count still at 0 shows the model no longer handles the
            // owner's events.
            core.CurrentUser.notifyOverviewUpdated();
            Assert.Equal(0, changes);
        }

        [Fact]
        public void ReadingsEditedAfterAMeasurementAreSynced()
        {
            var core = Run.SignedIn();
            // A reading made on the device an hour ago, with a guid and an id marked LOCAL-
            // because the server has not given one yet.
            var reading = new BloodSugar { guid = Guid.NewGuid().ToString(), date_time = DateTime.UtcNow.AddHours(-1), bg = 105, timeSlot = "AC_B" };
            reading.id = "LOCAL-" + reading.guid;
            Run.Call(h => core.updateValues(new List<object> { reading }, h));

            // Single fails unless the server holds exactly one blood sugar reading for the member.
            var stored = TestServer.Store.Get("readings." + core.CurrentUser.Hid + ".bg").Single();
            Assert.Equal(reading.guid, (string)stored["guid"]);
            var local = core.getValueByGuid<BloodSugar>(reading.guid);
            Assert.Equal("true", local.isSync);
            // Once synced, the local copy is marked isSync "true" and carries the server's id
            // instead of the LOCAL- one.
            Assert.Equal((string)stored["id"], local.id);

            // The time slot is changed through the server id, and the server's stored reading
            // takes the new slot.
            Run.Call(h => core.setTimeSlot(local.id, "PC_B", h));
            Assert.Equal("PC_B", (string)TestServer.Store.Get("readings." + core.CurrentUser.Hid + ".bg[0].timeSlot"));
        }

        [Fact]
        public void TheWeightFigureIsDrawnTintedWithItsGradientNotPlain()
        {
            var core = Run.SignedIn();
            var figure = Android.Graphics.Bitmap.CreateBitmap(60, 120, Android.Graphics.Bitmap.Config.Argb8888);
            var model = new WeightHumanoidGradientViewModel(core)
            {
                Owner = core.CurrentUser,
                Value = new BMI { bmi = 22, weight = 65, height = 172 },
                Images = new Dictionary<string, object> { { "HUMANOID", figure } },
            };
            var canvas = new Android.Graphics.Canvas(Android.Graphics.Bitmap.CreateBitmap(200, 200, Android.Graphics.Bitmap.Config.Argb8888));
            model.draw(new galratro.droid.AndroidCanvasHelper(canvas));
            // The canvas records each bitmap drawn; exactly one is drawn, and it is a different
            // bitmap from the plain 60x120 figure passed in.
            var drawn = canvas.DrawnBitmaps.Single().Bitmap;
            Assert.NotSame(figure, drawn);
        }
    }
}
