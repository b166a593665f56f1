/*
 * Runs the Omron and Fora Bluetooth adapters inside the Android host without hardware. The Omron
 * test fills WrapperApi.Stored with raw readings. It checks that the helper keeps only complete
 * readings from the paired serial and user, each turned into a blood-pressure value and a pulse
 * value. The Fora test runs a scan with nothing in range and checks that it ends with no devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using galratro.application;
using galratro.domain;
using galratro.droid;
using Java.Interop;
using JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper;
using Xunit;

namespace Galratro.Tests
{
    public class DroidDeviceTests
    {
        /// <summary>
        /// Builds a reading by writing its Java fields directly. StartDate is milliseconds since
        /// the Unix epoch in UTC, so a time one day after the epoch gives 86,400,000.
        /// </summary>
        static VitalData Vital(string serial, int user, int measurement, DateTime taken)
        {
            var v = new VitalData();
            var java = JniInstanceMethods.FieldsOf(v);
            java["SerialId"] = serial;
            java["UserId"] = user;
            java["Measurement"] = measurement;
            java["StartDate"] = (long)(taken - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            return v;
        }

        [Fact]
        public void OmronTransferKeepsOnlyThePairedUsersCompleteBloodPressureReadings()
        {
            DroidHost.Start();
            var taken = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);
            // Stored is shared static state. Clear drops readings left by earlier runs, and the
            // lock keeps other holders of the same lock out while the list is rebuilt.
            lock (WrapperApi.Stored)
            {
                WrapperApi.Stored.Clear();
                // systolic, diastolic, pulse of user 2; the same of user 3; a reading of user 2 with a zero pulse
                foreach (var r in new[] { (2, 128, 84, 70), (3, 140, 90, 75), (2, 120, 80, 0) })
                {
                    // Each reading becomes three entries keyed 1, 2 and 3, one per measurement,
                    // all with serial ABC.
                    WrapperApi.Stored.Add(new KeyValuePair<int, VitalData>(1, Vital("ABC", r.Item1, r.Item2, taken)));
                    WrapperApi.Stored.Add(new KeyValuePair<int, VitalData>(2, Vital("ABC", r.Item1, r.Item3, taken)));
                    WrapperApi.Stored.Add(new KeyValuePair<int, VitalData>(3, Vital("ABC", r.Item1, r.Item4, taken)));
                }
            }
            var helper = new OmronAdapterHelper(new User());
            // The connect_code pairs the helper with serial ABC and user 2, so user 3's reading
            // falls outside it. The helper is used in the order initialize, queryValues, release.
            helper.initialize(new Device { DeviceIdentifierId = DeviceIdentifier.OMRON_HEM7322T.ToString(), connect_code = "s=ABC&u=2" });
            IEnumerable<MeasureValue> values = null;
            // Results come back through the handler, and Fail rethrows so that an adapter error
            // fails the test.
            helper.queryValues(taken.AddDays(-1), taken.AddDays(1), new AppResultHandler<IEnumerable<MeasureValue>> { Success = r => values = r, Fail = e => throw e });
            helper.release();

            var list = values.ToList();
            // Only two values remain: user 2's 128/84 reading as BloodPressure, and its pulse of
            // 70. The reading with a zero pulse is dropped entirely, and the time comes back as
            // the UTC time written.
            Assert.Equal(2, list.Count);
            var bp = Assert.IsType<BloodPressure>(list[0]);
            Assert.Equal(128, bp.sys);
            Assert.Equal(84, bp.dia);
            Assert.Equal(70, Assert.IsType<Pulse>(list[1]).pulse);
            Assert.Equal(taken, bp.date_time);
        }

        [Fact]
        public void ForaBluetoothScanWithNoDeviceInRangeFindsNothing()
        {
            var app = DroidHost.Start();
            var manager = new ForaBluetoothDeviceManager(new BluetoothConnect.Droid.BluetoothConnectAdapter());
            var finished = new ManualResetEventSlim();
            // The scan counts as finished once discovery reports false.
            manager.DiscoveryStatusChanged += (s, discovering) => { if (!discovering) finished.Set(); };
            manager.enable();
            // the scan's awaits resume on the UI thread (this one): wait while its queue runs
            Assert.True(app.WaitFor(() => finished.IsSet, 20000));
            Assert.Empty(manager.NearbyDevices());
        }
    }
}
