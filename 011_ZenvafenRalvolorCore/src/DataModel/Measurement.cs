/*
 * Stores one measurement's force samples in a list pre-filled with -1, so slots not yet received
 * can be told apart from readings. Samples arrive in blocks through AddData while the status is
 * Running. FinishMeasurement and SaveAndFinishMeasurement set Finished and raise DataFinished then
 * MeasurementFinished, while StopMeasurement sets Abort and raises only DataFinished. Average and
 * MaxForce are recomputed from the samples on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public class Measurement : IMeasurement
    {
        public event EventHandler ResetUpdated;
        public event EventHandler DataUpdated;
        public event EventHandler DataFinished;
        public event EventHandler MeasurementFinished;
        public event EventHandler MaxForceChanged;

        private List<float> _loadDatas;
        private int _currentIndex;
        /// <summary>
        /// Fixed at construction from the test parameters; it sets the sample list size and the
        /// upper bound that AddData writes to.
        /// </summary>
        private readonly int _maxMeasurementData;

        public Measurement(ITestData testData)
        {
            _maxMeasurementData = testData.TestParameter.MaxMeasurementData;
            _loadDatas = InitMeasurementData();
            ReadyTime = DateTime.Now;
        }

        public int Count { get; set; }

        public Hand Hand { get; set; }
        
        public DateTime ReadyTime { get; set; }

        public MeasurementStatus MeasurementStatus { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not in beta 2")]

        public float Average
        {
            get
            {
                if (_loadDatas != null && _loadDatas.Any())
                {
                    // Negative entries are unfilled -1 slots and are skipped: samples 2.0, 4.0,
                    // -1, -1 average to 3.0, and a list with no filled slots gives 0.
                    if (_loadDatas.Where(x => x >= 0).Any())
                    {
                        return _loadDatas.Where(x => x >= 0).Average();
                    }
                }

                return 0;
            }
        }

        private float _maxForce;
        public float MaxForce
        {
            get
            {
                // The peak is recomputed from the samples on every read and clamped at 0, so a
                // list that is still all -1 reports 0.
                _maxForce = _loadDatas != null && _loadDatas.Any() ? _loadDatas.Max() : 0;

                if (_maxForce <0)
                {
                    _maxForce = 0;
                }

                return _maxForce;
            }
            set
            {
                _maxForce = value;
                MaxForceChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// True only once the status is Finished and ReadyTime has passed; TestData moves every
        /// ReadyTime three seconds ahead whenever a measurement finishes.
        /// </summary>
        public bool CanRerun
        {
            get { return (MeasurementStatus == MeasurementStatus.Finished) && ReadyTime <= DateTime.Now; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not in beta 2")]
        public List<float> LoadDatas
        {
            get
            {
                return _loadDatas;
            }

            set
            {
                _loadDatas = value;
                RaiseDataUpdated();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not in beta 2")]
        public List<float> InitMeasurementData()
        {
            var data = new List<float>(new float[_maxMeasurementData]);

            for (int i = 0; i < data.Count; i++)
            {
                // all default value are '-1'
                data[i] = -1;
            }
            return data;
        }

        [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "index*8", Justification = "Already check the valid range of index")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not in beta 2")]
        public void AddData(int index, List<float> datas)
        {
            // Blocks that arrive when the measurement is not Running are dropped without raising
            // DataUpdated.
            if (MeasurementStatus == MeasurementStatus.Running)
            {
                // Each index addresses a block of eight samples: index 2 with eight values writes
                // slots 16 to 23, and with MaxMeasurementData 20 only slots 16 to 19 are kept.
                int firstIndex = index * 8;
                if (firstIndex < _maxMeasurementData) // only handle the valye for max size of test data
                {
                    for (int i = 0; i < datas.Count; i++)
                    {
                        // Both bounds are checked because the LoadDatas setter can replace the
                        // sample list with one of a different length.
                        if ((firstIndex + i < _maxMeasurementData) && _loadDatas.Count > firstIndex + i)
                        {
                            _loadDatas[firstIndex + i] = datas[i];
                        }
                    }

                    RaiseDataUpdated();
                }
            }
        }

        public void FinishMeasurement()
        {
            // An aborted measurement stays aborted and raises nothing here;
            // SaveAndFinishMeasurement finishes it whatever its status.
            if (MeasurementStatus != MeasurementStatus.Abort)
            {
                _currentIndex = 0;
                MeasurementStatus = MeasurementStatus.Finished;
                RaiseDataFinished();
                // DataFinished comes before MeasurementFinished, and TestData listens on
                // MeasurementFinished to advance to the next measurement.
                RaiseMeasurementFinished();
            }
        }

        public void SaveAndFinishMeasurement()
        {            
            _currentIndex = 0;
            MeasurementStatus = MeasurementStatus.Finished;
            RaiseDataFinished();
            RaiseMeasurementFinished();
        }

        public void StopMeasurement()
        {
            _currentIndex = 0;
            // Abort does not raise MeasurementFinished, so TestData keeps this measurement as its
            // current one.
            MeasurementStatus = MeasurementStatus.Abort;
            RaiseDataFinished();
        }

        public void ClearTestData()
        {
            _currentIndex = 0;
            // Resets the samples to all -1 and the status to NotYetStart; no event is raised, so
            // listeners are not told.
            _loadDatas = InitMeasurementData();
            MeasurementStatus = MeasurementStatus.NotYetStart;
        }

        private void RaiseDataUpdated()
        {
            var handler = DataUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseDataFinished()
        {
            EventHandler handler = DataFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseMeasurementFinished()
        {
            EventHandler handler = MeasurementFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseResetUpdate()
        {
            ResetUpdated?.Invoke(this,null);
        }
    }
}
