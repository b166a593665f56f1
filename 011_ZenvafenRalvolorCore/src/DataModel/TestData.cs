/*
 * Runs one test session: builds the ordered list of measurements for both hands from the test
 * parameters and tracks which one is current. When the current measurement raises
 * MeasurementFinished, it moves to the next unfinished one. Per-hand averages are computed from
 * the list on every read. A countdown driven by a Helpers Timer decrements DelaySecond from 3 to 0
 * and stops the timer at 0. The TestParameter passed in must not be null, since the constructor
 * reads its SequenceOfTest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Zenvafen.Ralvolor.Core.Enum;
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public class TestData : ITestData
    {
        public event EventHandler MeasurementFinished;
        public event EventHandler DelayChanged;

        private IMeasurement _currentMeasurement;
        /// <summary>
        /// Number of loop passes InitTestSequence makes: 6 for Alternative, 3 for Consecutive, and
        /// 0 when the sequence is Undefined, which builds no measurements. Both sequences end with
        /// six measurements because Consecutive adds two per pass.
        /// </summary>
        private int MaxHandTestCount;
        private Timer _delayTimer;
        private List<float> _leftAverageData;
        private List<float> _rightAverageData;
        private int _delaySecond;

        public TestData(IRalvolor ralvolor, ITestParamater testParameter)
        {
            Ralvolor = ralvolor;
            TestParameter = testParameter;
            Measurements = new List<IMeasurement>();
            TestLength = 8;

            if (TestParameter.SequenceOfTest == SequenceTest.Alternative)
            {
                MaxHandTestCount = 6;
            }
            else if (TestParameter.SequenceOfTest == SequenceTest.Consecutive)
            {
                MaxHandTestCount = 3;
            }
        }

        public IRalvolor Ralvolor { get; set; }

        public string Timestamp { get; set; }

        public int TestLength { get; set; }

        public ITestParamater TestParameter { get; set; }

        public List<IMeasurement> Measurements { get; set; }

        public IMeasurement CurrentMeasurement
        {
            get
            {
                return _currentMeasurement;
            }
            set
            {
                _currentMeasurement = value;
                // MeasurementChanged is raised before the handler is attached, and it is raised
                // when the value is null as well.
                RaiseMeasurementChanged();

                if (value != null)
                {
                    // Detaching first stops a measurement that is assigned twice from calling
                    // OnMeasurementDataFinished twice per finish.
                    CurrentMeasurement.MeasurementFinished -= OnMeasurementDataFinished;
                    CurrentMeasurement.MeasurementFinished += OnMeasurementDataFinished;
                }
            }
        }

        public bool IsFullTestFinished
        {
            get
            {
                if (Measurements != null)
                {
                    // Every measurement must be Finished. Abort counts as unfinished, and an empty
                    // list counts as finished because All returns true when there are no elements.
                    return Measurements.All(x => x.MeasurementStatus == MeasurementStatus.Finished);
                }
                return false;
            }
        }

        public float LeftAverage
        {
            get
            {
                if (Measurements != null && Measurements.Any())
                {
                    var tempMearurementList = Measurements.Where(mearurement => mearurement != null && mearurement.Hand == Hand.Left).ToList();
                    // Sums the Average of each left-hand measurement, which already ignores
                    // unfilled -1 samples, and divides by the number of left-hand measurements:
                    // averages 3.0 and 5.0 give 4.0.
                    return tempMearurementList.Sum(x => x.Average) / tempMearurementList.Count();
                }
                return 0;
            }
        }

        public float RightAverage
        {
            get
            {
                if (Measurements != null && Measurements.Any())
                {
                    // For Consecutive, make total avarage and div by 3
                    // For Alternative, make total avarage and div by 3 

                    var tempMearurementList = Measurements.Where(mearurement => mearurement != null && mearurement.Hand == Hand.Right).ToList();
                    return tempMearurementList.Sum(x => x.Average) / tempMearurementList.Count();
                }
                return 0;
            }
        }

        public float MaxLeftAverage
        {
            get
            {
                if (Measurements != null && Measurements.Any())
                {
                    return Measurements.Where(mearurement => mearurement != null && mearurement.Hand == Hand.Left).Average(x => x.MaxForce);
                }
                return 0;
            }
        }
        public float MaxRightAverage
        {
           
            get
            {
                if (Measurements != null && Measurements.Any())
                {
                    return Measurements.Where(mearurement => mearurement != null && mearurement.Hand == Hand.Right).Average(x => x.MaxForce);
                }
                return 0;
            }
        }

        public List<float> LeftAverageData
        {
            get
            {
                return _leftAverageData;
            }
            set
            {
                _leftAverageData = value;
            }
        }

        public List<float> RightAverageData
        {
            get
            {
                return _rightAverageData;
            }
            set
            {
                _rightAverageData = value;
            }
        }

        public int DelaySecond
        {
            get
            {
                return _delaySecond;
            }
            set
            {
                // Reaching zero or below while the countdown timer runs stops and disposes the
                // timer and stores 0. Otherwise the value is stored as is, so the -1 from
                // ClearAllData stays -1 when no countdown runs. DelayChanged is raised in both
                // cases.
                if (_delayTimer !=null && _delayTimer.IsRunning && value <= 0)
                {
                    _delayTimer.Stop();
                    _delayTimer.Dispose();
                    _delaySecond = 0;
                }
                else
                {
                    _delaySecond = value;
                }
                RaiseDelayChanged();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "CurrentMeasurement", Justification = "Not in beta 2")]
        public void ClearAllData()
        {
            DelaySecond = -1;
            // Recomputes the pass count in case the sequence in TestParameter changed since
            // construction, then empties the list so InitTestSequence can build a new one.
            MaxHandTestCount = TestParameter == null ? 0
                : TestParameter.SequenceOfTest == SequenceTest.Alternative ? 6
                : TestParameter.SequenceOfTest == SequenceTest.Consecutive ? 3 : 0;
            Measurements = new List<IMeasurement>();
        }

        public void ClearCurrentMeasurement()
        {
            if (CurrentMeasurement != null)
            {
                CurrentMeasurement.ClearTestData();
                CurrentMeasurement.MeasurementStatus = MeasurementStatus.NotYetStart;
            }
        }

        public void InitTestSequence()
        {
            // Building is skipped when measurements already exist, so a repeated call does not
            // duplicate them; ClearAllData must run first to rebuild.
            if (TestParameter == null || TestParameter.DominantHand == Hand.Undefined || Measurements.Count > 0)
            {
                return;
            }

            Measurements.Clear();

            Hand domHand = Hand.Undefined;
            Hand nonDomHand = Hand.Undefined;

            domHand = TestParameter.DominantHand;

            nonDomHand = domHand == Hand.Left ? Hand.Right : Hand.Left;

            int counter = 0;
            // Alternative gives dominant counts 1, 2, 3 then non-dominant 1, 2, 3; Consecutive
            // gives dominant 1, non-dominant 1, dominant 2, non-dominant 2, and so on.
            for (int i = 1; i <= MaxHandTestCount; i++)
            {
                if (i == 4)
                {
                    // Restarts the numbering for the second hand's block in the Alternative
                    // sequence; Consecutive overwrites counter with i in the same pass.
                    counter = 1;
                }

                if (TestParameter.SequenceOfTest == SequenceTest.Alternative)
                {
                    if (i <= 3)
                    {
                        counter = i;
                        var firstTestMeasurement = new Measurement(this)
                        {
                            Hand = domHand,
                            Count = counter
                        };

                        Measurements.Add(firstTestMeasurement);
                    }
                    else
                    {
                        var firstTestMeasurement = new Measurement(this)
                        {
                            Hand = nonDomHand,
                            Count = counter
                        };

                        // Incremented after use, so passes 4, 5 and 6 get counts 1, 2 and 3.
                        counter++;

                        Measurements.Add(firstTestMeasurement);
                    }
                }
                else if (TestParameter.SequenceOfTest == SequenceTest.Consecutive)
                {
                    counter = i;
                    var firstTestMeasurement = new Measurement(this)
                    {
                        Hand = domHand,
                        Count = counter
                    };

                    var secondTestMeasurement = new Measurement(this)
                    {
                        Hand = nonDomHand,
                        Count = counter
                    };

                    Measurements.Add(firstTestMeasurement);
                    Measurements.Add(secondTestMeasurement);
                }
            }
            // Setting the first measurement through the property subscribes to its
            // MeasurementFinished; with no measurements the value is null.
            CurrentMeasurement = Measurements.FirstOrDefault();
        }

        public IMeasurement GetNextMeasurement()
        {
            // Returns the first measurement in list order that is not Finished, aborted ones
            // included, or null when all of them are finished.
            return Measurements.FirstOrDefault(x => x.MeasurementStatus != MeasurementStatus.Finished);
        }

        private void OnMeasurementDataFinished(object sender, EventArgs eventArgs)
        {
            if (CurrentMeasurement != null)
            {
                // Detaches before moving on, so the finished measurement can no longer advance the
                // sequence.
                CurrentMeasurement.MeasurementFinished -= OnMeasurementDataFinished;
                RaiseMeasurementFinished();
                // ReadyTime is moved three seconds ahead for every measurement, not only the
                // finished one, which holds back CanRerun for all of them.
                UpdateReadyTime(CurrentMeasurement);
                // After the last measurement this assigns null, which raises MeasurementChanged
                // but attaches no handler.
                CurrentMeasurement = GetNextMeasurement();
            }
        }

        private void UpdateReadyTime(IMeasurement currentMeasurement)
        {
            foreach (var measurement in Measurements)
            {
                measurement.ReadyTime = DateTime.Now.AddSeconds(3);
            }
        }

        public void StartCountDown()
        {
            // Each tick decrements through the DelaySecond setter, so the step from 1 to 0 stops
            // and disposes the timer, and every step raises DelayChanged.
            DelaySecond = 3;
            // The Helpers Timer is built with a one-second TimeSpan; the new instance replaces any
            // earlier one held in _delayTimer.
            _delayTimer = new Timer(TimeSpan.FromSeconds(1), new Action(() =>
            {
                if (DelaySecond > 0)
                {
                    DelaySecond--;
                }

            }), false);

            _delayTimer.Start();

        }

        public void StopCountDown()
        {
            _delayTimer.Stop();
            _delayTimer.Dispose();
            // Writes the field directly, so DelayChanged is not raised here.
            _delaySecond = 0;
        }

        public void RaiseMeasurementFinished()
        {
            var handler = MeasurementFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void RaiseMeasurementChanged()
        {
            var handler = MeasurementChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseDelayChanged()
        {
            var handler = DelayChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler MeasurementChanged;
    }
}
