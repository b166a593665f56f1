/*
 * Tests the Fora BLE helpers without a device. The first test builds command frames and checks
 * their checksum, reads a device time back from a frame, and turns one blood pressure and one
 * glucose record into galratro readings. The second builds a weight scale record frame by hand and
 * checks each BMI field it fills. Records are first parsed into BLE types, then passed through a
 * ReceivedResult to TransferToMeasureValue, which picks the conversion from the result type.
 */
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
            // The last byte is the sum of the first seven modulo 256, which keeps only the low
            // byte: a sum of 300 gives 44.
            Assert.Equal(time.Take(7).Sum(b => b) % 256, time[7]);
            // Parsing the time back from the same frame must give the time it was built from, so
            // building and reading agree.
            var when = ExtensionMethods.ToForaDateTime(time);
            Assert.Equal(new DateTime(2024, 11, 5, 7, 45, 0), when);

            var record = CommandHelper.BuildReadRecordCommand(1, 0);
            Assert.Equal(0x26, record[1]);

            var bp = ExtensionMethods.ToForaBloodPressure(new byte[] { 0x51, 0x26, 128, 0, 84, 70, 0xA5, 0 });
            // Both records get the round-tripped time before conversion.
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
            // A blood pressure record gives two readings, the pressure and then the pulse, ahead
            // of the glucose reading.
            Assert.Equal(new[] { "BLOOD_PRESSURE", "PULSE", "BLOOD_SUGAR" }, readings.Select(r => r.type));
            Assert.Equal(128, ((galratro.domain.BloodPressure)readings[0]).sys);
            Assert.Equal(70, ((Pulse)readings[1]).pulse);
            Assert.Equal(120, ((BloodSugar)readings[2]).bg);
            // LOCAL- is the id prefix that ReadingTests gives a reading before the server assigns
            // its own id.
            Assert.StartsWith("LOCAL-", readings[2].id);

            // A result with nothing to convert gives an empty list rather than null.
            Assert.Empty(new ReceivedResult { ResultCommandType = CommandType.TurnOff, ResultDataType = ResultType.NoResult }.TransferToMeasureValue());
        }

        [Fact]
        public void AWeightScaleFrameBecomesABmiReadingWithEachValueInItsField()
        {
            // a 0x77 frame of 2024-11-05 07:45: weight 70.0, body fat 21.5, BMR 1600, muscle 35.0, bone 3.0,
            // water 5.5, lean mass 54.9, BMI 23.7, AMR 1800, age 35
            var frame = new byte[40];
            // Bytes not set here stay zero, so only the fields listed above carry values.
            frame[0] = 0x51; frame[1] = 0x77;
            frame[4] = 24; frame[5] = 11; frame[6] = 5; frame[7] = 45; frame[8] = 7;
            frame[9] = 1; frame[10] = 1; frame[11] = 172;
            frame[16] = 0x02; frame[17] = 0xBC;
            frame[20] = 0x00; frame[21] = 0xD7;
            frame[22] = 0x06; frame[23] = 0x40;
            frame[24] = 0x01; frame[25] = 0x5E;
            frame[26] = 0x00; frame[27] = 0x1E;
            frame[28] = 55;
            frame[29] = 0x02; frame[30] = 0x25;
            frame[32] = 237;
            frame[34] = 0x07; frame[35] = 0x08; frame[36] = 35;
            var record = ExtensionMethods.ToWeightScaleRecord(frame);

            // Single fails unless the one record gives exactly one reading.
            var reading = (BMI)new ReceivedResult
            {
                ResultCommandType = CommandType.NormalWeightScaleRecord,
                ResultDataType = ResultType.WeightScaleRecord,
                WeightScaleRecords = new List<WeightScaleRecord> { record }
            }.TransferToMeasureValue().Single();
            // The doubles are compared to six decimal places.
            Assert.Equal(23.7, reading.bmi, 6);
            Assert.Equal(70.0, reading.weight, 6);
            // The same weight has to land in both weight and bw.
            Assert.Equal(70.0, reading.bw, 6);
            Assert.Equal(54.9, reading.offFat, 6);
            Assert.Equal(35.0, reading.muscleRatio, 6);
            Assert.Equal(3.0, reading.skeletonWeight, 6);
            Assert.Equal(172, reading.height);
        }
    }
}
