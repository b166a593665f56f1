/*
 * Presents one hand measurement as a row in a test list. It turns the measurement's status and
 * maximum force into display text, a visual state and an enabled flag, and sends clicks on
 * finished rows to the parent for a rerun popup. The constructor subscribes to events from the
 * measurement, the test data and the parent. Each handler only raises change notifications, so
 * bound views re-read computed properties that query the measurement live. Enabled is the one
 * stored bindable value: the parent's TestStarted clears it and the test data's
 * MeasurementFinished sets it.
 */
#region Using Directives

using System;
using System.Windows.Input;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

#endregion

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class TestItemViewModel : BaseViewModel
    {
        #region Fields

        private readonly IMeasurement _measurement;
        private readonly TestViewModel _parentViewModel;
        private readonly IManagementService _managementService;
        private ITestData _testData;
        private bool isMaxForceChanged;
        private bool _enabled;
        private string _hand;

        #endregion

        #region Constructor

        public TestItemViewModel(IMeasurement measurement, ITestData testData, BaseViewModel parent, IManagementService managementService)
        {
            _measurement = measurement;
            _testData = testData;
            // The cast throws InvalidCastException unless the parent is a TestViewModel; the
            // subscription to TestStarted and the rerun popup both depend on it.
            _parentViewModel = (TestViewModel)parent;
            _managementService = managementService;

            // Builds the hand label from the hand letter and the count, e.g. a left-hand
            // measurement with Count 2 gives "L2"; any non-left hand gives "R".
            var psHand = _measurement.Hand == Hand.Left ? "L" : "R";
            PsHand = psHand + _measurement.Count;

            InitCommandMethods();

            // Subscriptions come after the fields and commands are set, so a handler that fires
            // never sees an uninitialised instance.
            measurement.DataUpdated += OnMeasurementDataUpdated;
            measurement.DataFinished += OnMeasurementDataFinished;
            measurement.MaxForceChanged += OnMeasurementMaxForceChanged;
            testData.MeasurementFinished += OnMeasurementFinished;
            _parentViewModel.TestStarted += OnTestStarted;

            // Refreshes every binding once, because the constructor assigned fields directly and
            // raised no per-property notifications.
            RaiseAllPropertiesChanged();
        }

        private void OnResetUpdate(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => Hint);
            RaisePropertyChanged(() => PsHand);
        }


        private void OnMeasurementFinished(object sender, EventArgs e)
        {
            Enabled = true;
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => PsHand);
        }

        private void OnTestStarted(object sender, EventArgs e)
        {
            Enabled = false;
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => Hint);
            RaisePropertyChanged(() => PsHand);
        }


        private void OnMeasurementDataFinished(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => Hint);
            RaisePropertyChanged(() => PsHand);
        }

        private void OnMeasurementDataUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => Hint);
            RaisePropertyChanged(() => PsHand);
        }

        /// <summary>
        /// The flag is true only while these two notifications run, so bindings that read
        /// synchronously get None and "N/A". Nothing is raised after the reset, so those values
        /// stay on screen until the next data or status event.
        /// </summary>
        private void OnMeasurementMaxForceChanged(object sender, EventArgs e)
        {
            isMaxForceChanged = true;
            RaisePropertyChanged(() => State);
            RaisePropertyChanged(() => Hint);
            isMaxForceChanged = false;
        }

        #endregion

        #region Properties

        public string Unit => Localizer.GetText("WeightUnit");

        /// <summary>
        /// The max-force flag is checked before status, so it overrides both Running and Abort.
        /// </summary>
        public string Hint
        {
            get
            {
                if (isMaxForceChanged)
                {
                    return "N/A";
                }

                if (_measurement.MeasurementStatus == MeasurementStatus.Running)
                {
                    return Localizer.GetText("Running");
                }

                if (_measurement.MeasurementStatus == MeasurementStatus.Abort)
                {
                    return Localizer.GetText("Stopped");
                }
                return "N/A";
            }
        }

        /// <summary>
        /// Combines the hand label (e.g. "L2"), a space and the localized "Test" text in lower
        /// case.
        /// </summary>
        public string Name
        {
            get
            {
                var psHand = _measurement.Hand == Hand.Left ? "L" : "R";
                return psHand + _measurement.Count + " " + Localizer.GetText("Test").ToLower();
            }
        }

        public string Max => Localizer.GetText("Max");

        /// <summary>
        /// Shows a value only once the measurement is finished, with one decimal place: MaxForce
        /// 12.34 gives "12.3", and zero or negative force gives "0.0". Every other status gives an
        /// empty string.
        /// </summary>
        public string Value
        {
            get
            {
                if (_measurement.MeasurementStatus == MeasurementStatus.Finished)
                {
                    if (!(_measurement.MaxForce <= 0))
                    {
                        return string.Format("{0:0.0}", _measurement.MaxForce);
                    }
                    return "0.0";
                }
                return "";
            }
        }

        /// <summary>
        /// Running and Abort both map to Focused and Finished maps to Marked; every other status,
        /// and any read during a max-force change, gives None.
        /// </summary>
        public TestItemState State
        {
            get
            {
                if (isMaxForceChanged)
                {
                    return TestItemState.None;
                }
                var returnValue = TestItemState.None;
                if (_measurement.MeasurementStatus == MeasurementStatus.Running || _measurement.MeasurementStatus == MeasurementStatus.Abort)
                {
                    returnValue = TestItemState.Focused;
                }
                else if (_measurement.MeasurementStatus == MeasurementStatus.Finished)
                {
                    returnValue = TestItemState.Marked;
                }
                else
                {
                    returnValue = TestItemState.None;
                }
                return returnValue;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                SetProperty(ref _enabled, value);
            }
        }

        /// <summary>
        /// The getter rebuilds the label from the measurement on every read and overwrites _hand,
        /// so the value stored by the setter is never returned.
        /// </summary>
        public string PsHand
        {
            get
            {
                var psHand = _measurement.Hand == Hand.Left ? "L" : "R";
                _hand = psHand + _measurement.Count;
                return _hand;
            }

            set
            {
                _hand = value;
            }
        }

        #endregion

        #region Commands

        private MvxCommand _itemClickCommand;
        private MvxCommand _testCommand;
        private MvxCommand<int> _testWithValueCommand;

        /// <summary>
        /// Item-click and test commands share one handler, so both open the rerun popup only for
        /// finished measurements.
        /// </summary>
        private void InitCommandMethods()
        {
            _itemClickCommand = new MvxCommand(OnItemClickCommand);
            _testCommand = new MvxCommand(OnItemClickCommand);
            _testWithValueCommand = new MvxCommand<int>(OnTestWithValueCommand);
        }

        /// <summary>
        /// Command said item click, calls pop up box.
        /// </summary>
        public ICommand ItemClickCommand => _itemClickCommand;

        public ICommand TestCommand => _testCommand;

        public ICommand TestWithValueCommand => _testWithValueCommand;

        /// <summary>
        /// Clicks on measurements that are not finished are ignored.
        /// </summary>
        private void OnItemClickCommand()
        {
            if (_measurement.MeasurementStatus == MeasurementStatus.Finished)
            {
                _parentViewModel.ShowPopupRerunTest(_measurement);
            }
        }

        /// <summary>
        /// Asks the management service to rerun this row's measurement; the int argument is not
        /// read.
        /// </summary>
        private void OnTestWithValueCommand(int parameter)
        {
            _managementService.ReTest(_measurement);
        }

        #endregion
    }
}
