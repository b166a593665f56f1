/*
 * Lets the user choose how a test runs (alternating or consecutive sequence, starting hand, round
 * duration) and then starts it over a Bluetooth device connection. Each selection command first
 * records the choice in a local field and a bound property. It then writes the choice into
 * DataModel.TestParamater, building that object from the cached local choices if it is still null.
 * Starting a test passes a chain of checks, each of which can stop with a popup, before it
 * navigates. Disconnect and reconnect handling switch popup flags, some of them inherited, and
 * wait fixed delays before checking the connection again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class TestParameterViewModel : ConnectionPopupViewModel
    {
        /// <summary>
        /// Backing fields for popup visibility flags; their setters raise change notifications so
        /// the view can open or close each popup.
        /// </summary>
        private bool _isPopupMissingTestParameterShown;
        private bool _isPopupNoConnectionShown;

        private bool _isPopupConnectionProblemShown;

        /// <summary>
        /// Holds the same reference as DataModel.TestParamater after any selection, or null until
        /// one is made if the data model had none.
        /// </summary>
        private ITestParamater _dataForSetting;

        /// <summary>
        /// Together with sequenceTest and durationTime, caches the user's choices so
        /// CreateTestParameter can seed a new parameter object; until a hand is clicked it holds
        /// the enum's default value.
        /// </summary>
        private Hand whichHand;
        private MvxCommand _howToUseCommand;
        private SequenceTest sequenceTest;

        private MvxCommand _allTestOneHand;

        private SequenceTest _sequenceTestClicked;

        private MvxCommand _afterEachOtherHand;
        private MvxCommand _leftHand;

        private Hand _clickedHand;

        private MvxCommand _rightHand;
        private byte durationTime;
        private MvxCommand _aboutCommand;
        private MvxCommand _startTestCommand;
        private MvxCommand _connectCommand;
        private MvxCommand _reconnectCommand;

        public static bool IsStartTestCallInstruction;

        /// <summary>
        /// durationTime is set before anything can call CreateTestParameter, so a lazily built
        /// parameter starts at 8 seconds. The explicit RaisePropertyChanged is needed because the
        /// DataForSetting setter raises none.
        /// </summary>
        public TestParameterViewModel(IDataModel dataModel, IConnectionService connectionService,
            IResourceHelper resourceHelper) : base(dataModel, connectionService, resourceHelper)
        {
            durationTime = 8;
            InitCommandMethods();

            DataForSetting = dataModel.TestParamater;
            RaisePropertyChanged(() => DataForSetting);
        }

        protected override void OnBackCommand()
        {
            base.OnBackCommand();
        }

        /// <summary>
        /// Runs as an async void event handler. If the adapter reports Enabled, the
        /// connection-problem popup shows at once. Otherwise it waits 1.2 s and asks IsBluetoothOn
        /// again to choose between the no-Bluetooth and connection-problem popups. The base handler
        /// runs only after that choice, which in the second branch means after the delay.
        /// </summary>
        protected override async void OnDeviceDisconnected(object sender, EventArgs e)
        {
            if (ConnectionService.BluetoothStatus == BluetoothAdapterStatus.Enabled)
            {
                IsPopupConnectionProblemShown = true;
            }
            else
            {
                await Task.Delay(1200);
                if (!ConnectionService.IsBluetoothOn())
                {
                    IsPopupNoBluetoothShown = true;
                }
                else
                {
                    IsPopupConnectionProblemShown = true;
                }
            }
            base.OnDeviceDisconnected(sender, e);
        }


        public bool IsPopupMissingTestParameterShown
        {
            get { return _isPopupMissingTestParameterShown; }
            set
            {
                _isPopupMissingTestParameterShown = value;
                RaisePropertyChanged(() => IsPopupMissingTestParameterShown);
            }
        }

        public bool IsPopupNoConnectionShown
        {
            get { return _isPopupNoConnectionShown; }
            set
            {
                _isPopupNoConnectionShown = value;
                RaisePropertyChanged(() => IsPopupNoConnectionShown);
            }
        }

        public bool IsPopupConnectionProblemShown
        {
            get { return _isPopupConnectionProblemShown; }
            set
            {
                _isPopupConnectionProblemShown = value;
                RaisePropertyChanged(() => IsPopupConnectionProblemShown);
            }
        }

        /// <summary>
        /// Unlike the other bound properties, this setter raises no change notification.
        /// </summary>
        public ITestParamater DataForSetting
        {
            get { return _dataForSetting; }
            set { _dataForSetting = value; }
        }

        public string Title => " ";
        public string TitleHowToUse => Localizer.GetText("HowToUse");
        public string About => Localizer.GetText("About");
        /// <summary>
        /// ToUpper uses the current culture's casing rules.
        /// </summary>
        public string StartTest => Localizer.GetText("StartTest").ToUpper();

        public string NoConnection => StringHelper.FormatWithNewLine(Localizer.GetText("NoConnection"));
        public string MissingTestParameter => Localizer.GetText("MissingTestParameter");
        public string ExitQuestion => Localizer.GetText("ExitQuestion");

        public string TitleTest => Localizer.GetText("TitleTest");
        public string Alternative_test => Localizer.GetText("Alternative_test");
        public string First_of_all_tests_one_hand => StringHelper.FormatWithNewLine(Localizer.GetText("First_of_all_tests_one_hand"));
        public string Consecutive_test => Localizer.GetText("Consecutive_test");
        public string One_after_each_other => Localizer.GetText("One_after_each_other");
        public string Select_start_hand => Localizer.GetText("Select_start_hand");
        public string Left_hand => Localizer.GetText("Left_hand");
        public string Right_hand => Localizer.GetText("Right_hand");
        public string Round_duration => Localizer.GetText("Round_duration");
        public string Seconds => Localizer.GetText("Seconds");

        /// <summary>
        /// Each command is created once here, so the matching ICommand properties return the same
        /// instance on every read.
        /// </summary>
        private void InitCommandMethods()
        {
            _aboutCommand = new MvxCommand(OnAboutCommand);
            _startTestCommand = new MvxCommand(OnStartTest);
            _connectCommand = new MvxCommand(OnConnectCommand);
            _reconnectCommand = new MvxCommand(OnReconnectCommand);
            _howToUseCommand = new MvxCommand(OnHowToUseCommand);
            _allTestOneHand = new MvxCommand(OnAllTestOneHand);
            _afterEachOtherHand = new MvxCommand(OnAfterEachOtherHand);
            _leftHand = new MvxCommand(OnLeftHand);
            _rightHand = new MvxCommand(OnRightHand);
        }

        public ICommand HowToUseCommand => _howToUseCommand;

        public ICommand AllTestOneHand => _allTestOneHand;


        /// <summary>
        /// The local field is set before CreateTestParameter so that a newly created parameter is
        /// seeded with the current sequence. The explicit assignment after it also covers an
        /// existing parameter object.
        /// </summary>
        private void OnAllTestOneHand()
        {
            sequenceTest = SequenceTest.Alternative;

            SequenceTestClicked = SequenceTest.Alternative;
            if (DataModel.TestParamater == null)
            {
                CreateTestParameter();
            }
            DataModel.TestParamater.SequenceOfTest = SequenceTest.Alternative;
            DataForSetting = DataModel.TestParamater;
        }

        public SequenceTest SequenceTestClicked
        {
            get { return _sequenceTestClicked; }
            set
            {
                _sequenceTestClicked = value;
                RaisePropertyChanged(() => SequenceTestClicked);
            }
        }

        public ICommand AfterEachOtherHand => _afterEachOtherHand;

        /// <summary>
        /// Mirrors OnAllTestOneHand with the consecutive sequence; the same order of steps keeps a
        /// lazily created parameter consistent.
        /// </summary>
        private void OnAfterEachOtherHand()
        {
            sequenceTest = SequenceTest.Consecutive;

            SequenceTestClicked = SequenceTest.Consecutive;
            if (DataModel.TestParamater == null)
            {
                CreateTestParameter();
            }
            DataModel.TestParamater.SequenceOfTest = SequenceTest.Consecutive;
            DataForSetting = DataModel.TestParamater;
        }

        public ICommand LeftHand => _leftHand;

        /// <summary>
        /// whichHand is set before the null check so a newly created parameter already carries the
        /// left hand; an existing parameter gets it through the assignment below.
        /// </summary>
        private void OnLeftHand()
        {
            whichHand = Hand.Left;
            ClickedHand = Hand.Left;
            if (DataModel.TestParamater == null)
            {
                CreateTestParameter();

            }
            DataModel.TestParamater.DominantHand = Hand.Left;
            DataForSetting = DataModel.TestParamater;
        }

        public Hand ClickedHand
        {
            get { return _clickedHand; }
            set
            {
                _clickedHand = value;
                RaisePropertyChanged(() => ClickedHand);
            }
        }

        public ICommand RightHand => _rightHand;

        /// <summary>
        /// Same pattern as OnLeftHand for the right hand.
        /// </summary>
        private void OnRightHand()
        {
            whichHand = Hand.Right;
            ClickedHand = Hand.Right;
            if (DataModel.TestParamater == null)
            {
                CreateTestParameter();
            }
            DataModel.TestParamater.DominantHand = Hand.Right;
            DataForSetting = DataModel.TestParamater;
        }

        /// <summary>
        /// Unlike the other commands, a new MvxCommand is built on every read of this property.
        /// </summary>
        public MvxCommand<byte> DurationTimeChangeCommand => new MvxCommand<byte>(OnChangeDurationTime);

        private void OnChangeDurationTime(byte _duration_time)
        {
            Duration_Time = _duration_time;
        }

        /// <summary>
        /// The setter raises no change notification and keeps the cached field, the parameter's
        /// DurationTime and its MaxMeasurementData in step.
        /// </summary>
        public byte Duration_Time
        {
            get { return durationTime; }
            set
            {
                durationTime = value;
                if (DataModel.TestParamater == null)
                {
                    CreateTestParameter();
                }
                DataModel.TestParamater.DurationTime = value;
                // Allows 50 samples per second of round duration, e.g. 8 s gives 400. The byte is
                // promoted to int before multiplying, so even 255 gives 12750, which fits in a
                // ushort.
                DataModel.TestParamater.MaxMeasurementData = (ushort) (durationTime*50);
                DataForSetting = DataModel.TestParamater;
            }
        }
        public ICommand AboutCommand => _aboutCommand;
        public ICommand StartTestCommand => _startTestCommand;

        public ICommand ConnectCommand => _connectCommand;

        public ICommand ReconnectCommand => _reconnectCommand;

        private void OnHowToUseCommand()
        {
            ShowViewModel<InstructionViewModel>();
        }

        private void OnAboutCommand()
        {
            ShowViewModel<AboutViewModel>();
        }


        /// <summary>
        /// The checks run in a fixed order: the parameters are complete, the adapter is enabled, a
        /// device is connected, then the first-run instruction. Each failing check shows its popup
        /// and returns, so only the first problem is reported. The parameter object is created
        /// first so IsAllParametersFilled is never read on null.
        /// </summary>
        private void OnStartTest()
        {
            if (DataModel.TestParamater == null)
            {
                CreateTestParameter();
            }

            if (!DataModel.TestParamater.IsAllParametersFilled)
            {
                IsPopupMissingTestParameterShown = true;
                return;
            }

            if (ConnectionService.BluetoothStatus != BluetoothAdapterStatus.Enabled)
            {
                IsPopupNoBluetoothShown = true;
                return;
            }
            if (!ConnectionService.HasDeviceConnected)
            {
                IsPopupNoConnectionShown = true;
                return;
            }
            
            // When both Localizer checks hold, the instruction screen opens instead of the test,
            // with true passed to StartTestCallInstruction before navigating.
            if (Localizer.IsInstructionNerverShown() && !Localizer.InstructionShown())
            {
                //First time, show Instruction
                Localizer.StartTestCallInstruction(true);
                ShowViewModel<InstructionViewModel>();
                return;
            }
            ShowViewModel<TestViewModel>();
        }

        /// <summary>
        /// The no-connection popup is closed before moving to the connection screen, so it does not
        /// stay open behind that screen.
        /// </summary>
        private void OnConnectCommand()
        {
            IsPopupNoConnectionShown = false;
            ShowViewModel<ConnectionViewModel>();
        }

        /// <summary>
        /// Swaps the connection-problem popup for the reconnect popup and sets its text. It starts
        /// the reconnect without awaiting it, waits a fixed 9 s, then shows or hides the problem
        /// popup depending on HasDeviceConnected at that moment.
        /// </summary>
        private async void OnReconnectCommand()
        {
            IsPopupConnectionProblemShown = false;
            IsPopupReconnectShown = true;
            if (DataModel.ConnectedRalvolor == null)
            {
                // With no connected device record there is no name to insert, so the text without
                // a name is used.
                ConnectingX = string.Format(Localizer.GetText("ConnectingNoName"));
            }
            else
            {
                ConnectingX = string.Format(Localizer.GetText("ConnectingX"), DataModel.ConnectedRalvolor.Name);
            }

            ConnectionService.ReconnectToRalvolor();
            await Task.Delay(9000);
            if (!ConnectionService.HasDeviceConnected)
            {
                IsPopupConnectionProblemShown = true;
            }
            else
            {
                IsPopupConnectionProblemShown = false;
            }
        }

        /// <summary>
        /// Replaces DataModel.TestParamater with an object built from the cached choices. All
        /// callers in this class invoke it only when that property is null, so it never overwrites
        /// existing settings. With the default 8 s it sets MaxMeasurementData to 400.
        /// </summary>
        private void CreateTestParameter()
        {
            DataModel.TestParamater = new TestParameter
            {
                DominantHand = whichHand,
                DurationTime = durationTime,
                SequenceOfTest = sequenceTest,
                MaxMeasurementData = (ushort)(durationTime*50)

            };
        }
    }
}
