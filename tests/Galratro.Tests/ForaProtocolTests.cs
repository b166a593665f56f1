using System;
using System.Collections.Generic;
using System.Linq;
using BLEApp;
using galratro.domain;
using Xunit;
using BleBloodPressure = BLEApp.BloodPressure;

namespace Galratro.Tests
{
    public class ForaProtocolTests
    {
        [Fact]
        public void FramesCarryTheirChecksumAndPayloadsBecomeGalratroReadings()
        {
            var time = CommandHelper.BuildUpdateDeviceTime(new DateTime(2024, 11, 5, 7, 45, 0));
            Assert.Equal(0x51, time[0]);
            Assert.Equal(0xA3, time[6]);
            Assert.Equal(time.Take(7).Sum(b => b) % 256, time[7]);
            var when = ExtensionMethods.ToForaDateTime(time);
            Assert.Equal(new DateTime(2024, 11, 5, 7, 45, 0), when);

            var record = CommandHelper.BuildReadRecordCommand(1, 0);
            Assert.Equal(0x26, record[1]);

            var bp = ExtensionMethods.ToForaBloodPressure(new byte[] { 0x51, 0x26, 128, 0, 84, 70, 0xA5, 0 });
            bp.TimeStamp = when;
            var bg = ExtensionMethods.ToForaBloodGlucose(new byte[] { 0x51, 0x26, 0x78, 0x00, 25, 0x41, 0xA5, 0 });
            bg.TimeStamp = when;
            Assert.Equal(MeasureBloodGlucoseScene.AC, bg.MeasureScene);

            var result = new ReceivedResult
            {
                ResultCommandType = CommandType.ForaMeasureRecord,
                ResultDataType = ResultType.BloodPressureGlucoseRecord,
                BloodPressures = new List<BleBloodPressure> { bp },
                BloodGlucoses = new List<BloodGlucose> { bg }
            };
            var readings = result.TransferToMeasureValue();
            Assert.Equal(new[] { "BLOOD_PRESSURE", "PULSE", "BLOOD_SUGAR" }, readings.Select(r => r.type));
            Assert.Equal(128, ((galratro.domain.BloodPressure)readings[0]).sys);
            Assert.Equal(70, ((Pulse)readings[1]).pulse);
            Assert.Equal(120, ((BloodSugar)readings[2]).bg);
            Assert.StartsWith("LOCAL-", readings[2].id);

            Assert.Empty(new ReceivedResult { ResultCommandType = CommandType.TurnOff, ResultDataType = ResultType.NoResult }.TransferToMeasureValue());
        }
    }
}
