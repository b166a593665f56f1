/*
 * Stands in for a device without using Bluetooth. StartTest makes synthetic blocks of rising
 * values in a delayed loop and feeds them into the current measurement. StopTest and
 * StartBackgroundProcess end that loop through a flag that is checked after each delay. The other
 * requests do nothing or write fixed or random values into the data model. The constructor reads
 * the data-point limit once and may start a timer that changes the battery value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Core.Services
{
    internal class ManagementServiceDummy : IManagementService
    {
        /// <summary>
        /// Number of values in each simulated block.
        /// </summary>
        private const int MaxMeasurementCount = 8;
        private readonly IDataModel _dataModel;
        private Timer _timer;
        private int ReceiveTime;
        private int DataReceivedDuaration;
        private bool _isStoped;
        private int maxMeasurement;

        public ManagementServiceDummy(IDataModel datamodel)
        {
            _dataModel = datamodel;
            maxMeasurement = _dataModel.TestParamater.MaxMeasurementData;
            DummyBaterryValue();
        }

        public async void StartTest()
        {
            // For example, MaxMeasurementData 500 gives 500 / 8 = 62 blocks and 8 * 1000 / 62 =
            // 129 ms per block, about 8 seconds in total. A limit below 8 gives 0 blocks, and the
            // division then throws DivideByZeroException.
            ReceiveTime = maxMeasurement / 8;
            DataReceivedDuaration = MaxMeasurementCount * 1000 / ReceiveTime;
            _isStoped = false;
            var testData = _dataModel.TestData;
            testData.CurrentMeasurement.MeasurementStatus = MeasurementStatus.Running;

            var currentMaxMeasurementValue = 0.0f;
            for (var i = 0; i < ReceiveTime; i++)
            {
                var randome = RandomHelper.RandomInRange(6);
                await Task.Delay(DataReceivedDuaration);
                // Checked after each delay, so a stop takes effect within one block interval, and
                // FinishMeasurement is then skipped.
                if (_isStoped)
                    return;
                var data = CreateMeasurementData(currentMaxMeasurementValue, i, randome);
                // The last value of each block is carried into the next, so the blocks form one
                // continuous series.
                currentMaxMeasurementValue = data.LastOrDefault();
                testData.CurrentMeasurement.AddData(i, data);
            }
            testData.CurrentMeasurement.FinishMeasurement();
        }

        private List<float> CreateMeasurementData(float currentMeasurementValue, int receiveTime, int randome)
        {
            var data = new List<float>();
            var value = currentMeasurementValue;
            for (var i = 0; i < MaxMeasurementCount; i++)
            {
                // Blocks before ReceiveTime / randome use the "previous" increment and later
                // blocks use the other one. For example, with 62 blocks and randome 3, blocks 0 to
                // 19 use the first increment and blocks 20 onward the second.
                if (receiveTime < ReceiveTime / randome)
                    value += RandomHelper.RandomMeasurementIncreaseValuePrevious();
                else
                    value += RandomHelper.RandomMeasurementIncreaseValue();
                data.Add(value);
            }
            return data;
        }


        public void StopTest()
        {
            _isStoped = true;
            var testData = _dataModel.TestData;
            testData.CurrentMeasurement.StopMeasurement();
            testData.RaiseMeasurementFinished();
        }

        public void ReTest(IMeasurement measurement)
        {
            var testData = _dataModel.TestData;
            testData.CurrentMeasurement = measurement;
            testData.CurrentMeasurement.ClearTestData();
            StartTest();
        }

        public void CalibratTare()
        {
        }

        public void GetTare()
        {
            // Fixed tare value written to the data model.
            _dataModel.ConnectedRalvolor.ZeroValue = 850;
        }

        public void GetForce()
        {
        }

        public void GetBatteryLevel()
        {
        }


        public void GetBatteryCapacity()
        {
        }

        public void GetOperationTime()
        {
        }

        public void GetNoOfCompletedMeasurement()
        {
        }


        public void ResetRalvolorZero()
        {
            if(_dataModel.ConnectedRalvolor != null)
            _dataModel.ConnectedRalvolor.ZeroValue = (ushort)RandomHelper.RandomInRange(10);
        }

        public void RequestRalvolorStatus()
        {
            if (_dataModel.ConnectedRalvolor != null)
                _dataModel.ConnectedRalvolor.Battery = RandomHelper.RandomInRange(100);
        }

        public void StartBackgroundProcess()
        {
            if (_dataModel.TestData != null && _dataModel.TestData.CurrentMeasurement != null && _dataModel.TestData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Running)
            {
                // Unlike StopTest, this ends the loop without raising MeasurementFinished.
                _isStoped = true;
                _dataModel.TestData.CurrentMeasurement.StopMeasurement();
                _dataModel.TestData.StartCountDown();
            }
        }
        public void CheckConnectionStatus()
        {
            //Do nothing here
        }

        /// <summary>
        /// The timer starts only if the device status is Disconnected at construction. Every 30 s
        /// it adds the same random step to Battery and wraps to 5 above 100, for example 98 + 4 =
        /// 102 becomes 5.
        /// </summary>
        private void DummyBaterryValue()
        {
            if (_dataModel.ConnectedRalvolor == null)
                return;
            if (_dataModel.ConnectedRalvolor.Status == RalvolorStatus.Disconnected)
            {
                var randomValue = RandomHelper.RandomInRange(5);
                _timer = new Timer(TimeSpan.FromSeconds(30), () =>
                {
                    var battery = _dataModel.ConnectedRalvolor.Battery + randomValue;
                    battery = battery > 100 ? 5 : battery;
                    _dataModel.ConnectedRalvolor.Battery = battery;
                }, false);
                _timer.Start();
            }
            else
            {
                if (_timer != null)
                    _timer.Stop();
            }
        }
    }
}
