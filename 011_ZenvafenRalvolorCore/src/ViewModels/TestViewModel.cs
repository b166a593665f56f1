using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Exceptions;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Platform;
using System.Text.RegularExpressions;
using Cirrious.MvvmCross.Plugins.File;
using Zenvafen.Ralvolor.Core.Messages;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    /// <summary>
    /// Builds on ConnectionPopupViewModel, whose DataModel, ConnectionService,
    /// IsPopupNoBluetoothShown, IsPopupReconnectShown, ConnectingX and the overridden OnBackCommand
    /// and OnDeviceDisconnected are used throughout; popups are shown by setting bool properties
    /// that the view binds to.
    /// </summary>
    public class TestViewModel : ConnectionPopupViewModel
    {
        #region Fields
        private readonly IManagementService _managementService;
        /// <summary>
        /// Raised with null event args from StartNewTest and ReTest, after the management service
        /// has been asked to start or retest.
        /// </summary>
        public event EventHandler TestStarted;
        /// <summary>
        /// The test data in use; InitForTest replaces it on every fresh run, and all event
        /// subscriptions in this class are made on the instance held here at that time.
        /// </summary>
        private ITestData _testData;
        /// <summary>
        /// Set to true by InitForTest, OnReset and the save branches of the start handler, and set
        /// to false when OnDataUpdated stops a test at the force limit.
        /// </summary>
        public bool DataIsReset = false;
        private readonly ISendEmailHelper _sendEmailHelper;
        private readonly INetworkConnectionHelper _networkConnectionHelper;
        private string _exceptionMessagePopup;
#pragma warning disable 169
        /// <summary>
        /// Backing field of IsClearBackground, which ReRunAll sets to true when a fresh run starts.
        /// </summary>
        public bool _isClearBackground;
#pragma warning restore 169
        
        /*
         * Properties for Upload feature
         */       
        private bool _isErrMsgShown;
        /// <summary>
        /// Upload popup state: the error line, the sending indicator and the enabled state of the
        /// two buttons and the text inputs; IsSendingMsgShown drives the last three.
        /// </summary>
        private bool _isSendingMsgShown ;
        private bool _uploadBtnEnable;
        private bool _cancelUploadBtnEnable ;
        private bool _edittextEnable;
        #endregion
        #region Properties
        private float _graphX;
        private string _startTest;
        private bool _isStartTestVisible;


        private string _readyInSecond;
        private bool _isShownReady;
        private bool _isShownStatus;
        /// <summary>
        /// Index into ValueLists and Measurements of the measurement being drawn, 0 to 5;
        /// OnMeasurementFinished sets it to -1 after an abort, and OnDataUpdated then ignores
        /// samples until a start or retest assigns an index again.
        /// </summary>
        private int _currentLine;
        private int _tempCurrentLine;
        /// <summary>
        /// One label per value list, for example "L2", written when that line's measurement starts
        /// so the view can tell the six curves apart.
        /// </summary>
        private string[] _valueListColor;
        private bool _isAllTestFinished;
        private bool _isAvailableForTestAvg;
        private bool _isRunAvgStart;
        private bool _isPopupException;
        private bool _isRunTestStart;
        private string _rerunTestMessage;
        private bool _isPopupClearAllShown;
        private bool _isPopupRerunTestShown;
        private bool _isPopupTsConnectionProblem;
        private bool _isPopupSendingEmail;
        private bool _isPopupConfirmMessageTareButton;
        private bool _isPopupMaxDataReachedShown;
        private bool _isPopupSuccessfullMessageTareButton;    
        private bool _isPopupSendingEmailStatus;    
        private bool _isPopupUploadConfirmShown;
        private string _tfEmail;
        private string _resultFileName;
        private string _tfPatientNumber;
        private string _errorMessage;
        private bool _isUpload;
        private string _filePath;
        private string _fileName;
        private IDataModel _dataModel;

        private MvxCommand _uploadConfirmCommand;
        private MvxCommand _cancelUploadCommand;


        private Hand _hand;
        private string _psHand;
        private bool _isLeftFirst;
        private string _currentValue;
        private string _leftAverageValue;
        private string _leftAverageMaxValue;
        private string _leftHint;
        private string _rightAverageValue;
        private string _rightAverageMaxValue;
        private string _rightHint;
        private List<float> _leftAverageData;
        private List<float> _rightAverageData;
        private string _currentStatus;
        private ObservableCollection<TestItemViewModel> _leftTestItemViewModels;
        private ObservableCollection<TestItemViewModel> _rightTestItemViewModels;
        private bool _rerunEnabled;
        private bool _isTareButtonEnabled;
        private bool _isTestsPres;
        private bool _isAvgPres;
        private bool _isStop;
        private bool _isPlayStartSound;
        private bool _isPlayStopSound;
        private bool _isStopPlayStopSound;
        private bool _isStopPlayStartSound;
        private string _sequenceTest;
        private string _ralvolorID;
        private string _timestamp;
        public string ErrorCode;
        /// <summary>
        /// File-name form of the upload time, set by OnUploadConfirmCommand and used by the
        /// ResultFileName rebuild, the CSV file name and the email subject; until the popup is
        /// first opened it is null, which string concatenation treats as empty.
        /// </summary>
        string currentTime;

        private bool _isExitAndClear;
        private bool _isReTest;
        private bool _isRerunAfterAllFinish;
        private int _rerunReadyInSecond;
        private bool _isRerun;
        private Timer _timer;
        /// <summary>
        /// True while a measurement or countdown is in progress; ShowPopupRerunTest refuses to open
        /// the rerun popup while it is set.
        /// </summary>
        private bool isATestRunning;
        #endregion

         #region PopupMessages

        public bool IsSendMailSuccessfully { get; set; }
        public string StartTest
        {
            get
            {
                return _startTest;
            }
            set
            {
                SetProperty(ref _startTest, value);
            }
        }

        public bool IsStartTestVisible
        {
            get
            {
                return _isStartTestVisible;
            }
            set
            {
                SetProperty(ref _isStartTestVisible, value);
            }
        }

        /// <summary>
        /// RaisePropertyChanged after SetProperty makes the view refresh even when the same text is
        /// assigned again, because SetProperty raises nothing when the value is unchanged.
        /// </summary>
        public string ReadyInSecond
        {
            get { return _readyInSecond; }
            set
            {
                SetProperty(ref _readyInSecond, value);
                RaisePropertyChanged(() => ReadyInSecond);
            }
        }

        public bool IsShownReady
        {
            get
            {
                return _isShownReady;
            }
            set
            {
                SetProperty(ref _isShownReady, value);
                RaisePropertyChanged(() => IsShownReady);
            }
        }

        public bool IsShownStatus
        {
            get
            {
                return _isShownStatus;
            }
            set
            {
                SetProperty(ref _isShownStatus, value);
                RaisePropertyChanged(() => IsShownStatus);
            }
        }

        /// <summary>
        /// Raises on every assignment, so bindings also hear a repeated -1 or the same line index.
        /// </summary>
        public int CurrentLine
        {
            get { return _currentLine; }
            set
            {
                _currentLine = value;
                RaisePropertyChanged(() => CurrentLine);
            }
        }

        public int TempCurrentLine
        {
            get { return _tempCurrentLine; }
            set
            {
                _tempCurrentLine = value;
                RaisePropertyChanged(() => TempCurrentLine);
            }
        }

        public string[] ValueListColor
        {
            get { return _valueListColor; }
            set
            {
                _valueListColor = value;
                RaisePropertyChanged(() => ValueListColor);
            }
        }

        /// <summary>
        /// Mirrors the value into IsAvailableForTestAvg, so the average view becomes available
        /// exactly when every measurement is finished and is withdrawn again on a rerun.
        /// </summary>
        public bool IsAllTestFinished
        {
            get
            {
                return _isAllTestFinished;
            }
            set
            {
                SetProperty(ref _isAllTestFinished, value);
                IsAvailableForTestAvg = value;
            }
        }

        public bool IsAvailableForTestAvg
        {
            get
            {
                return _isAvailableForTestAvg;
            }
            set
            {
                _isAvailableForTestAvg = value;
                RaisePropertyChanged(() => IsAvailableForTestAvg);
            }
        }

        public bool IsRunAvgStart
        {
            get
            {
                return _isRunAvgStart;
            }
            set
            {
                SetProperty(ref _isRunAvgStart, value);
                RaisePropertyChanged(() => IsRunAvgStart);
            }
        }

        public bool IsPopupException
        {
            get
            {
                return _isPopupException;
            }
            set
            {
                _isPopupException = value;
                RaisePropertyChanged(() => IsPopupException);
            }
        }

        public bool IsRunTestStart
        {
            get
            {
                return _isRunTestStart;
            }
            set
            {
                SetProperty(ref _isRunTestStart, value);
                RaisePropertyChanged(() => IsRunTestStart);
            }
        }

        public string RerunTestMessage
        {
            get
            {
                return _rerunTestMessage;
            }
            set
            {
                SetProperty(ref _rerunTestMessage, value);
            }
        }

        public bool IsPopupClearAllShown
        {
            get
            {
                return _isPopupClearAllShown;
            }
            set
            {
                _isPopupClearAllShown = value;
                RaisePropertyChanged(() => IsPopupClearAllShown);
            }
        }

        public bool IsPopupRerunTestShown
        {
            get
            {
                return _isPopupRerunTestShown;
            }
            set
            {
                _isPopupRerunTestShown = value;
                RaisePropertyChanged(() => IsPopupRerunTestShown);
            }
        }

        public bool IsPopupTsConnectionProblem
        {
            get
            {
                return _isPopupTsConnectionProblem;
            }
            set
            {
                _isPopupTsConnectionProblem = value;
                RaisePropertyChanged(() => IsPopupTsConnectionProblem);
            }
        }

        public bool IsPopupSendingEmail
        {
            get
            {
                return _isPopupSendingEmail;
            }
            set
            {
                _isPopupSendingEmail = value;
                RaisePropertyChanged(() => IsPopupSendingEmail);
            }
        }

        public bool IsPopupConfirmMessageTareButton
        {
            get
            {
                return _isPopupConfirmMessageTareButton;
            }
            set
            {
                _isPopupConfirmMessageTareButton = value;
                RaisePropertyChanged(() => IsPopupConfirmMessageTareButton);
            }
        }

        public bool IsPopupMaxDataReachedShown
        {
            get
            {
                return _isPopupMaxDataReachedShown;
            }
            set
            {
                _isPopupMaxDataReachedShown = value;
                RaisePropertyChanged(() => IsPopupMaxDataReachedShown);
            }
        }

        public bool IsPopupSuccessfullMessageTareButton
        {
            get
            {
                return _isPopupSuccessfullMessageTareButton;
            }
            set
            {
                _isPopupSuccessfullMessageTareButton = value;
                RaisePropertyChanged(() => IsPopupSuccessfullMessageTareButton);
            }
        }

        public bool IsPopupSendingEmailStatus
        {
            get
            {
                return _isPopupSendingEmailStatus;
            }
            set
            {
                _isPopupSendingEmailStatus = value;
                RaisePropertyChanged(() => IsPopupSendingEmailStatus);
            }
        }

        public bool IsPopupUploadConfirmShown
        {
            get
            {
                return _isPopupUploadConfirmShown;
            }
            set
            {
                _isPopupUploadConfirmShown = value;
                RaisePropertyChanged(() => IsPopupUploadConfirmShown);
            }
        }

        public string ReceiverEmail
        {
            get
            {
                return _tfEmail;
            }
            set
            {
                _tfEmail = value;
                RaisePropertyChanged(() => ReceiverEmail);
            }
        }

        public string ResultFileName
        {
            get
            {
                return _resultFileName;
            }
            set
            {
                _resultFileName = value;
                RaisePropertyChanged(() => ResultFileName);
            }
        }

        /// <summary>
        /// Each change rebuilds ResultFileName as FileNamePrefix, one space, currentTime, two
        /// spaces and the number; with prefix "P", time "T" and number "42" the result is "P T
        /// 42".
        /// </summary>
        public string PatientNumber
        {
            get
            {
                return _tfPatientNumber;
            }
            set
            {
                _tfPatientNumber = value;
                ResultFileName = FileNamePrefix + " " + currentTime + "  " + PatientNumber;
                RaisePropertyChanged(() => PatientNumber);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public bool IsUpload
        {
            get
            {
                return _isUpload;
            }
            set
            {
                _isUpload = value;
                RaisePropertyChanged(() => IsUpload);
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                RaisePropertyChanged(() => FilePath);
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                RaisePropertyChanged(() => FileName);
            }
        }

        public IDataModel DtModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                _dataModel = value;
                RaisePropertyChanged(() => DtModel);
            }
        }

        public string UploadConfirmTitle { get { return Localizer.GetText("UploadTitle"); } }

        public string ReceiverEmailTitle { get { return Localizer.GetText("ReceiverEmailTitle"); } }

        public string PatientNumberTitle { get { return Localizer.GetText("PatientNumberTitle"); } }

        public string ResultFileNameTitle { get { return Localizer.GetText("ResultFileNameTitle"); } }

        public string UploadTitle { get { return Localizer.GetText("Upload").ToUpper(); } }

        public string CancelTitle { get { return Localizer.GetText("Cancel").ToUpper(); } }

        public string UploadMessage { get { return "This is a sample upload message. It may be some notifications"; } }
        public string ReceiverEmailHint { get { return Localizer.GetText("ReceiverEmailHint"); } }
        public string PatientNumberHint { get { return Localizer.GetText("PatientNumberHint"); } }
        public ICommand UploadConfirmCommand { get { return _uploadConfirmCommand; } }
        public ICommand CancelUploadCommand { get { return _cancelUploadCommand; } }


        public Hand Hand
        {
            get { return _hand; }
            set
            {
                SetProperty(ref _hand, value);
                RaisePropertyChanged(() => Hand);
            }
        }

        public string PsHand { get { return _psHand; } set { _psHand = value; } }

        public bool IsLeftFirst
        {
            get { return _isLeftFirst; }
            set { SetProperty(ref _isLeftFirst, value); }
        }

        /// <summary>
        /// Six sample lists, one for each position in _testData.Measurements; negative entries are
        /// slots not yet filled, which OnDataUpdated skips and an abort turns from -1 into 0.
        /// </summary>
        public List<float>[] ValueLists { get; set; }

        public string CurrentValue
        {
            get { return _currentValue; }
            set { SetProperty(ref _currentValue, value); }
        }

        public string LeftAverageValue
        {
            get { return _leftAverageValue; }
            set { SetProperty(ref _leftAverageValue, value); }
        }

        public string LeftAverageMaxValue
        {
            get { return _leftAverageMaxValue; }
            set { SetProperty(ref _leftAverageMaxValue, value); }
        }

        public string LeftHint
        {
            get { return _leftHint; }
            set { SetProperty(ref _leftHint, value); }
        }

        public string RightAverageValue
        {
            get { return _rightAverageValue; }
            set { SetProperty(ref _rightAverageValue, value); }
        }

        public string RightAverageMaxValue
        {
            get { return _rightAverageMaxValue; }
            set { SetProperty(ref _rightAverageMaxValue, value); }
        }

        public string RightHint
        {
            get { return _rightHint; }
            set { SetProperty(ref _rightHint, value); }
        }

        public List<float> LeftAverageData
        {
            get { return _leftAverageData; }
            set { SetProperty(ref _leftAverageData, value); }
        }

        public List<float> RightAverageData
        {
            get { return _rightAverageData; }
            set { SetProperty(ref _rightAverageData, value); }
        }

        public string CurrentStatus
        {
            get
            {
                return _currentStatus;
            }

            set
            {
                _currentStatus = value;
                RaisePropertyChanged(() => CurrentStatus);
            }
        }

        public ObservableCollection<TestItemViewModel> LeftTestItemViewModels
        {
            get { return _leftTestItemViewModels; }
            set { SetProperty(ref _leftTestItemViewModels, value); }
        }

        public ObservableCollection<TestItemViewModel> RightTestItemViewModels
        {
            get { return _rightTestItemViewModels; }
            set { SetProperty(ref _rightTestItemViewModels, value); }
        }

        public bool RerunEnabled
        {
            get
            {
                return _rerunEnabled;
            }
            set
            {
                _rerunEnabled = value;
                RaisePropertyChanged(() => RerunEnabled);
            }
        }

        public bool IsTareButtonEnabled
        {
            get
            {
                return _isTareButtonEnabled;
            }
            set
            {
                SetProperty(ref _isTareButtonEnabled, value);
            }
        }

        public bool IsTestsPres
        {
            get
            {
                return _isTestsPres;
            }
            set
            {
                _isTestsPres = value;
                RaisePropertyChanged(() => IsTestsPres);
            }
        }

        public bool IsAvgPres
        {
            get
            {
                return _isAvgPres;
            }
            set
            {
                _isAvgPres = value;
                RaisePropertyChanged(() => IsAvgPres);
            }
        }

        public bool IsStop
        {
            get
            {
                return _isStop;
            }
            set
            {
                _isStop = value;
                RaisePropertyChanged(() => IsStop);
            }
        }

        public bool IsPlayStartSound
        {
            get
            {
                return _isPlayStartSound;
            }
            set
            {
                _isPlayStartSound = value;
                RaisePropertyChanged(() => IsPlayStartSound);
            }
        }

        public bool IsPlayStopSound
        {
            get
            {
                return _isPlayStopSound;
            }
            set
            {
                _isPlayStopSound = value;
                RaisePropertyChanged(() => IsPlayStopSound);
            }
        }

        public bool IsStopPlayStopSound
        {
            get
            {
                return _isStopPlayStopSound;
            }
            set
            {
                _isStopPlayStopSound = value;
                RaisePropertyChanged(() => IsStopPlayStopSound);
            }
        }

        public bool IsStopPlayStartSound
        {
            get
            {
                return _isStopPlayStartSound;
            }
            set
            {
                _isStopPlayStartSound = value;
                RaisePropertyChanged(() => IsStopPlayStartSound);
            }
        }

        public string ChooseSequenceTest

        {
            get
            {
                return _sequenceTest;
            }
            set
            {
                _sequenceTest = value;
                RaisePropertyChanged(() => ChooseSequenceTest);
            }
        }

        public string RalvolorID

        {
            get
            {
                return _ralvolorID;
            }
            set
            {
                _ralvolorID = value;
                RaisePropertyChanged(() => RalvolorID);
            }
        }

        public string CurrentTimestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
                RaisePropertyChanged(() => CurrentTimestamp);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Commands are created before anything else so the view can bind to them straight away;
        /// GetTare is then requested and InitForTest needs DataModel.ConnectedRalvolor to be set,
        /// since it reads its Name.
        /// </summary>
        public TestViewModel(IDataModel dataModel, IConnectionService connectionService, IResourceHelper resourceHelper,
            IManagementService managementService, ISendEmailHelper sendEmailHelper, INetworkConnectionHelper networkConnectionHelper)
            : base(dataModel, connectionService, resourceHelper)
        {
            _managementService = managementService;
            _sendEmailHelper = sendEmailHelper;
            _networkConnectionHelper = networkConnectionHelper;
            InitCommandMethods();
            _managementService.GetTare();
            InitForTest();
            // The start button is visible only when a device was already connected at construction
            // time.
            IsStartTestVisible = connectionService.HasDeviceConnected;
        }
        #endregion

        #region Register event handlers / unregister event handlers
        /// <summary>
        /// Runs at construction and again from ReRunAll: asks the data model for new test data,
        /// builds the sequence, subscribes to the new instance and resets every per-run flag so the
        /// first start press takes the NotYetStart path.
        /// </summary>
        private void InitForTest()
        {
            DataModel.CreateNewTestData();
            _testData = DataModel.TestData;
            _testData.InitTestSequence();

            _testData.MeasurementChanged += OnMeasurementChanged;
            _testData.MeasurementFinished += OnMeasurementFinished; 
            _testData.DelayChanged += OnDelayChanged;

            // Update X in Title of Graph
            GraphX = _testData.TestParameter.DurationTime;

            // The hand letter and count build the button text, for example "L" and 1 put into the
            // StartNextTest format; PsHand at the end gets the same pair joined, as "L1".
            var mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
            StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
            /*
             * Update Alt/Cons
             */
            ChooseSequenceTest = _testData.TestParameter.SequenceOfTest == SequenceTest.Alternative ? "Alternative" : "Consecutive";
  
            /*
             * Update RALVOLOR ID
             */
            RalvolorID = DataModel.ConnectedRalvolor.Name;

            if(_testData.CurrentMeasurement.Hand == Hand.Left)
            {
                Hand = Hand.Left;
            }
            else
            {
                Hand = Hand.Right;
            }
            
            // Only the first measurement is subscribed here; OnMeasurementChanged subscribes each
            // later current measurement as it takes over.
            _testData.CurrentMeasurement.DataUpdated += OnDataUpdated;

            CreateTestItem();

            IsLeftFirst = _testData.CurrentMeasurement.Hand == Hand.Left;
            IsTareButtonEnabled = true;
            IsTestsPres = true;
            PsHand = mapHand + _testData.CurrentMeasurement.Count;

            // Exactly six slots are made, and the code relies on measurement positions 0 to 5
            // mapping to these slots through Measurements.IndexOf.
            ValueListColor = new string[6];
            ValueLists = new List<float>[6];
			
            for (var i = 0; i < 6; i++)
            {
                ValueLists[i] = new List<float>();
            }

            CurrentStatus = Localizer.GetText("LetsTartTest");
            IsShownReady = false;
            IsShownStatus = true;
            IsReTest = false;

            IsErrMsgShown = false;
            IsSendingMsgShown = false;

            _isRerunAfterAllFinish = false;
            WaitingForRerunAll = false;

            // DataIsReset, IsMaxDataReached and StopWhenRunning are cleared so that leftover stop
            // state from an earlier run does not redirect the next start press.
            DataIsReset = true;
            IsMaxDataReached = false;
            StopWhenRunning = false;
        }

        /// <summary>
        /// Detaches the three test-data handlers before navigating back so that later countdown
        /// ticks or results do not update this view model.
        /// </summary>
        protected override void OnBackCommand()
        {
            _testData.MeasurementChanged -= OnMeasurementChanged;
            _testData.MeasurementFinished -= OnMeasurementFinished;
            _testData.DelayChanged -= OnDelayChanged;
            base.OnBackCommand();

        }
        #endregion

        #region Event handler methods
        /// <summary>
        /// Called on each countdown tick. During a retest, or when no measurement is current, the
        /// label names the selected measurement, otherwise the current one; once OnExitCommand has
        /// set _isExitAndClear every tick is ignored.
        /// </summary>
        private void OnDelayChanged(object sender, EventArgs e){
            if(_isExitAndClear){
                return;  
            }
            string mapHand = "";
            if(_testData.CurrentMeasurement == null || IsReTest){
                if(_selectedMeasurement != null){
                    mapHand = _selectedMeasurement.Hand == Hand.Left ? "L" : "R";
                    mapHand += _selectedMeasurement.Count;
                }
            }else{
                mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                mapHand += _testData.CurrentMeasurement.Count;
            }
            if(!string.IsNullOrEmpty(mapHand)){
                ReadyInSecond = string.Format(Localizer.GetText("ReadyIn"), mapHand, _testData.DelaySecond);
                IsShownReady = true;
                IsShownStatus = false;
                CurrentStatus = "";
            }
            ReadyInSecond = string.Format(Localizer.GetText("ReadyIn"), mapHand, _testData.DelaySecond);
            IsShownReady = true;
            IsShownStatus = false;
            CurrentStatus = "";
            // At zero the countdown hands over: IsReTest is cleared first so the next countdown
            // starts a normal test, then ReTest runs the selected measurement or StartNewTest runs
            // the current one. With ticks 3, 2, 1, 0 only the last one starts anything.
            if (_testData.DelaySecond == 0)
            {
                if (IsReTest){
                    IsReTest = false;
                    ReTest();
                }else{
                    StartNewTest();
                }
            }
        }
        /// <summary>
        /// Runs as async void. When the adapter was reported enabled it waits 1.5 s and checks
        /// again: an adapter now switched off shows the no-Bluetooth popup, otherwise the
        /// connection-problem popup is shown.
        /// </summary>
        protected override async void OnDeviceDisconnected(object sender, EventArgs e)
        {
            if (ConnectionService.BluetoothStatus == BluetoothAdapterStatus.Enabled)
            {
                await Task.Delay(1500);
                if (!ConnectionService.IsBluetoothOn())
                {
                    IsPopupNoBluetoothShown = true;
                }
                else
                {
                    IsPopupTsConnectionProblem = true;
                }
                //  measurement is running, we must stop it
                if (_testData.CurrentMeasurement != null && _testData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Running)
                {
                    _managementService.StopTest();
                }
            }
            else{
                IsPopupNoBluetoothShown = true;
            }
            base.OnDeviceDisconnected(sender, e);
        }

        /// <summary>
        /// For each new batch, copies all load data of the current measurement into its line and
        /// shows the latest non-negative sample to one decimal. It then takes the maximum of up to
        /// the last eight such samples and stops the test when that maximum, rounded to one
        /// decimal, reaches 20.
        /// </summary>
        private void OnDataUpdated(object sender, EventArgs e)
        {
            try
            {
                if (_currentLine >= 0 && !IsAllTestFinished)
                {
                    var loadDatas = _testData.CurrentMeasurement.LoadDatas.ToList();
                    ValueLists[_currentLine] = loadDatas;

                    RaisePropertyChanged(() => ValueLists);

                    var index = loadDatas.Count - 1;
                    // Walks back past negative placeholders; if every entry is negative, index
                    // ends at -1 and nothing more is done for this batch.
                    while (index >= 0 && loadDatas[index] < 0)
                    {
                        index--;
                    }

                    if (index >= 0)
                    {
                        CurrentValue = string.Format("{0:0.0}", loadDatas[index]);
                        // Window of at most eight samples ending at index: index 10 checks
                        // positions 3 to 10, and index 5 checks 0 to 5.
                        var startPoint = (index <= 7) ? 0 : index - 7 ;
                        var max = ValueLists[_currentLine][startPoint];
                        for (var i = startPoint; i <= index; i++)
                        {
                            max = (ValueLists[_currentLine][i] > max) ? ValueLists[_currentLine][i] : max;
                        }

                        // The maximum is rounded through its one-decimal text before comparing, so
                        // 19.96 becomes "20.0" and triggers the stop, while 19.94 becomes "19.9"
                        // and does not.
                        if(float.Parse(string.Format("{0:0.0}", max)) >= 20)
                        {
                            // Reaching the limit leaves the same state as a manual stop in the
                            // Running case of the start handler, plus IsMaxDataReached, so the
                            // next start press saves the data and moves to the next measurement.
                            IsMaxDataReached = true;
                            IsPopupMaxDataReachedShown = true;
                            var mapHand = _testData.CurrentMeasurement != null ? _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R" : null;
                            mapHand += _testData.CurrentMeasurement.Count;

                            _managementService.StopTest();
                            IsShownReady = false;
                            IsShownStatus = true;
                            isATestRunning = true;
                            CurrentStatus = string.Format(Localizer.GetText("TestStop"), mapHand);
                            CurrentLine = _testData.Measurements.IndexOf(_testData.CurrentMeasurement);
                            IsStop = true;
                            // StopWhenRunning makes the stop sound play only on the first batch
                            // over the limit; later batches still above 20 run this block again
                            // without replaying it.
                            if(!StopWhenRunning){
                                IsPlayStopSound = true;
                            }
                            StopWhenRunning = true;
                            DataIsReset = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the handlers are detached so no further updates arrive, both
                // sounds are told to stop, and the exception popup shows code "001"; its command
                // restarts the whole run through ReRunAll.
                _testData.MeasurementChanged -= OnMeasurementChanged;
                _testData.MeasurementFinished -= OnMeasurementFinished;
                if (_testData.CurrentMeasurement != null)
                {
                    _testData.CurrentMeasurement.DataUpdated -= OnDataUpdated;
                }

                IsPlayStopSound = false;
                IsStopPlayStartSound = true;
                IsStopPlayStopSound = true;
                ErrorCode = "001";
                ExceptionMessagePopup = string.Format(Localizer.GetText("MessagePopup"), ErrorCode);
                IsPopupException = true;
            }
        }

        /// <summary>
        /// Subscribes to DataUpdated on each new current measurement. While a rerun is in progress
        /// the button keeps its stop text instead of naming the next test.
        /// </summary>
        private void OnMeasurementChanged(object sender, EventArgs e)
        {
            if (_testData.CurrentMeasurement != null)
            {
                _testData.CurrentMeasurement.DataUpdated += OnDataUpdated;
                if(!_isRerun){
                    var mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                    StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
                }
            }
        }

        /// <summary>
        /// Handles the end of a measurement in three steps: status text for a finished or aborted
        /// measurement, per-hand averages once all of that hand's measurements are finished, and
        /// the finished-run state once all are. ErrorCode is updated along the way so the exception
        /// popup names the step that failed.
        /// </summary>
        private void OnMeasurementFinished(object sender, EventArgs e)
        {
            try
            {
            isATestRunning = false;
            if (_testData.CurrentMeasurement != null)
            {
                var mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";

                if (_testData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Finished)
                {
                    IsReTest = false;
                    _isRerun = false;
                    CurrentValue = "";
                    IsShownReady = false;
                    IsShownStatus = true;
                    CurrentStatus = string.Format(Localizer.GetText("LetFinishTest"), mapHand, _testData.CurrentMeasurement.Count);
                    _testData.CurrentMeasurement.DataUpdated -= OnDataUpdated;

                    IsStopPlayStartSound = true;
                    // If the user or the force limit already stopped the test, the stop sound has
                    // played then, so it is skipped here and StopWhenRunning is reset for the next
                    // measurement.
                    if(!StopWhenRunning){
                        IsPlayStopSound = true;
                    }
                    StopWhenRunning = false;
                }
                else if (_testData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Abort)
                {
                    if (CurrentLine >= 0 && CurrentLine < ValueLists.Count())
                    {

                        var index = (ValueLists[_currentLine]).Count - 1;
                        while (index >= 0 && ValueLists[_currentLine][index] < 0)
                        {
                            index--;
                        }

                        var count = (ValueLists.ElementAt(CurrentLine)).Count();                        
                        for (var i = index+1; i < count; i++)
                        {
                            if (ValueLists.ElementAt(CurrentLine).ElementAt(i) == -1.0f)
                            {
                                ValueLists.ElementAt(CurrentLine)[i] = 0 ;
                            }
                        }
                    }
                    RaisePropertyChanged(() => ValueLists);
                    // CurrentLine -1 makes OnDataUpdated ignore further updates until a start or
                    // retest assigns a line again.
                    CurrentLine = -1;
                    TempCurrentLine = -1;
                    StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
                }
            }
                if (_testData.CurrentMeasurement != null)
                {
                    // Left averages appear only once every left-hand measurement is finished; the
                    // literal "isLeftAvg" is appended to the value text, and the right side below
                    // appends "isRightAvg" in the same way.
                    if (_testData.Measurements.Where(x => x.Hand == Hand.Left).All(x => x.MeasurementStatus == MeasurementStatus.Finished))
                    {
                        LeftAverageValue = string.Format("{0:0.0}", _testData.LeftAverage) + "isLeftAvg";
                        LeftAverageMaxValue = string.Format("{0:0.0}", _testData.MaxLeftAverage);
                    }
                }
                if (_testData.CurrentMeasurement != null)
                {
                    if (_testData.Measurements.Where(x => x.Hand == Hand.Right).All(x => x.MeasurementStatus == MeasurementStatus.Finished))
                    {
                        RightAverageValue = string.Format("{0:0.0}", _testData.RightAverage) + "isRightAvg";
                        RightAverageMaxValue = string.Format("{0:0.0}", _testData.MaxRightAverage);
                    }
                }
                // Runs only when every measurement is finished. ErrorCode is set before each step,
                // so a failure in the left average shows "002", one in the right average "003",
                // and "004" is left after success.
                IsAllTestFinished = _testData.Measurements.All(x => x.MeasurementStatus == MeasurementStatus.Finished);
                if (IsAllTestFinished)
                {
                    ErrorCode = "002";
                    LeftAverageData = getLeftAvgValues(ValueLists);
                    ErrorCode = "003";
                    RightAverageData = getRightAvgValues(ValueLists);
                    // The lists, including the zeros written on abort, are stored back into the
                    // measurement at the same position; indices beyond the number of measurements
                    // are skipped.
                    for(var i=0; i < ValueLists.Count(); i++)
                    {
                        if ((i >= 0) && (i < _testData.Measurements.Count))
                            _testData.Measurements[i].LoadDatas = ValueLists[i];
                    }
                    _testData.LeftAverageData = LeftAverageData;
                    _testData.RightAverageData = RightAverageData;
                    RaisePropertyChanged(() => ValueLists);
                    // Switches the view to the tests tab, turns the button into "Rerun" and sets
                    // WaitingForRerunAll, so the next start press calls ReRunAll instead of the
                    // state switch.
                    OnTestCommand();
                    CurrentValue = "";
                    IsStartTestVisible = true;
                    StartTest = Localizer.GetText("Rerun");
                    WaitingForRerunAll = true;
                    IsShownReady = false;
                    IsShownStatus = true;
                    CurrentStatus = Localizer.GetText("TestFinish");
                    Hand = Hand.Undefined;

                    ErrorCode = "004";
                }
            }
            catch (Exception)
            {
                // Same cleanup as in OnDataUpdated, but the popup shows whichever ErrorCode the
                // try block reached last.
                _testData.MeasurementChanged -= OnMeasurementChanged;
                _testData.MeasurementFinished -= OnMeasurementFinished;
                if (_testData.CurrentMeasurement != null)
                {
                    _testData.CurrentMeasurement.DataUpdated -= OnDataUpdated;
                }

                IsPlayStopSound = false;
                IsStopPlayStartSound = true;
                IsStopPlayStopSound = true;
                ExceptionMessagePopup = string.Format(Localizer.GetText("MessagePopup"), ErrorCode);
                IsPopupException = true;
            }

        }
        #endregion

        #region  Localization
        public string Title
        {
            get
            {
                return Localizer.GetText("TestingScreen");
            }
        }
        public string CurrentPressure
        {
            get
            {
                return Localizer.GetText("CurrentPressure");
            }
        }
        public string AverageForces
        {
            get
            {
                return Localizer.GetText("AverageForces");
            }
        }
        public string AverageMaxForce
        {
            get
            {
                return Localizer.GetText("AverageMaxForce");
            }
        }
        public string Running
        {
            get
            {
                return Localizer.GetText("Running");
            }
        }
        public string Left
        {
            get
            {
                return Localizer.GetText("Left").ToUpper();
            }
        }
        public string Right
        {
            get
            {
                return Localizer.GetText("Right").ToUpper();
            }
        }
        public string Tare
        {
            get
            {
                return Localizer.GetText("Tare").ToUpper();
            }
        }
        public string Upload
        {
            get
            {
                return Localizer.GetText("Upload").ToUpper();
            }
        }
        public string Exit
        {
            get
            {
                return Localizer.GetText("Exit").ToUpper();
            }
        }
        public string WeightUnit
        {
            get
            {
                return Localizer.GetText("WeightUnit");
            }
        }
        public string ClearAllbutton
        {
            get
            {
                return Localizer.GetText("ClearAllbutton").ToUpper();
            }
        }
        public string GoToConnectionMode
        {
            get
            {
                return Localizer.GetText("GoToConnectionMode").ToUpper();
            }
        }
        public string ConfirmMessageTareButton
        {
            get
            {
                return Localizer.GetText("ConfirmMessageTareButton");
            }
        }
        public string SendingMailMessage{
            get
            {
                return Localizer.GetText("SendingMailMessage");
            }
        }
        /// <summary>
        /// Computed from IsSendMailSuccessfully, so UploadConfirmAsync raises a change for both
        /// after a send.
        /// </summary>
        public string SendingEmailStatus
        {
            get
            {
                return IsSendMailSuccessfully == false ?
                    Localizer.GetText("SendingMailFail") : Localizer.GetText("SendingMailSuccessfully");
            }
        }
        public string TareSuccessull
        {
            get
            {
                return Localizer.GetText("TareSuccessfull");
            }
        }
        public string Tests
        {
            get
            {
                return Localizer.GetText("Tests");
            }
        }
        public string Avg
        {
            get
            {
                return Localizer.GetText("Avg");
            }
        }
        public string Reset
        {
            get{
                return Localizer.GetText("Reset");
            }
        }
        public string ResetPu{
            get{

                return Localizer.GetText("Reset").ToUpper();
            }
        }
        public string Resume
        {
            get
            {
                return Localizer.GetText("Resume");
            }
        }

        public string SaveAndSkip{
            get{
                return Localizer.GetText("SaveAndSkip");
            }
        }

        public string SaveAndSkipPu{
            get{
                return Localizer.GetText("SaveAndSkip").ToUpper();
            }
        }



        public string ExceptionMessagePopup
        {
            get
            {
                return _exceptionMessagePopup;
            }
            set
            {
                SetProperty(ref _exceptionMessagePopup, value);
                RaisePropertyChanged(() => ExceptionMessagePopup);
            }
        }

        /// <summary>
        /// The 20 passed here must match the limit checked in OnDataUpdated, or the message will
        /// name a different value from the one that stops the test.
        /// </summary>
        public string MaxDataReached
        {
            get
            {
                return string.Format(Localizer.GetText("MaxDataReached"), 20);
            }
        }

        public string ErrMsgEmailEmpty
        {
            get
            {
                return Localizer.GetText("ErrMsgEmailEmpty");
            }
        }

        public string ErrMsgPatientNumberEmpty
        {
            get
            {
                return Localizer.GetText("ErrMsgPatientNumberEmpty");
            }
        }

        public string ErrMsgEmailInvalid
        {
            get
            {
                return Localizer.GetText("ErrMsgEmailInvalid");
            }
        }

        public string ErrMsgUploadConnectionTrouble
        {
            get
            {
                return Localizer.GetText("ErrMsgUploadConnectionTrouble");
            }
        }
        
        public bool IsClearBackground{
            get{
                return _isClearBackground;
            }
            set{
                _isClearBackground = value;
                RaisePropertyChanged(() => IsClearBackground);
            }
        }
        #endregion
        #region UploadFeature
        
        #region properties

        public bool IsErrMsgShown{
            get{
                return _isErrMsgShown;
            }
            set{
                _isErrMsgShown = value;
                RaisePropertyChanged(() => IsErrMsgShown );
            }
        }
        
        /// <summary>
        /// While the sending indicator is shown, both buttons and the text inputs are disabled, and
        /// clearing it enables them again; UploadConfirmAsync clears it when the send returns.
        /// </summary>
        public bool IsSendingMsgShown{
            get{
                return _isSendingMsgShown ;
            }
            set{
                _isSendingMsgShown = value;
                UploadBtnEnable = !(value);
                CancelUploadBtnEnable = !(value);
                EdittextEnable = !(value);
                RaisePropertyChanged(() => IsSendingMsgShown);
            }
        }

        public bool UploadBtnEnable{
            get{
                return _uploadBtnEnable;
            }
            set{
                _uploadBtnEnable = value;
                RaisePropertyChanged(() => UploadBtnEnable);
            }
        }

        public bool CancelUploadBtnEnable{
            get{
                return _cancelUploadBtnEnable ;
            }
            set{
                _cancelUploadBtnEnable = value;
                RaisePropertyChanged(() => CancelUploadBtnEnable );
            }
        }

        public bool EdittextEnable{
            get{
                return _edittextEnable;
            }
            set{
                _edittextEnable = value;
                RaisePropertyChanged(() => EdittextEnable);
            }
        }

        /// <summary>
        /// Set from the test parameter's DurationTime in InitForTest for the graph's X axis.
        /// </summary>
        public float GraphX{
            get{
                return _graphX;
            }
            set{
                _graphX = value;
                RaisePropertyChanged(() => GraphX);
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Closes the upload popup and clears any error left from a previous attempt.
        /// </summary>
        private void OnUploadCancleCommand() {
            IsErrMsgShown = false;
            ErrorMessage = "";
            IsPopupUploadConfirmShown = false;
        }

        public string FileNamePrefix
        {
            get
            {
                return Localizer.GetText("FileNamePrefix");
            }
        }
        
        /// <summary>
        /// Opens the upload popup with the last used receiver email prefilled. PatientNumber is
        /// cleared before currentTime is taken, so its setter first builds a name with the old
        /// time; the later ResultFileName assignment replaces it with prefix and new time only.
        /// </summary>
        private void OnUploadConfirmCommand() {
            ReceiverEmail = Localizer.LastReceiverEmail();

            PatientNumber = "";
            var now = DateTime.Now.ToLocalTime();
            // Two formats of the same moment: a readable one for display and the data model, and
            // one with underscores used in file names and the subject.
            CurrentTimestamp = now.ToString("dd MMM yyyy, HH:mm");
            currentTime = now.ToString("dd_MM_yy HH_mm");            
            ResultFileName = FileNamePrefix + " " + currentTime ;
            
            IsPopupUploadConfirmShown = true;
            CancelUploadBtnEnable = true;
            UploadBtnEnable = true;
        }

        #endregion
        #endregion

        #region Commands
        public ICommand RunTestsCommand { get { return _testsCommand; } }
        public ICommand RunAvgCommand { get { return _averageCommand; } }
        public ICommand RerunTestConfirmCommand { get { return _rerunTestConfirmCommand; } }
        public ICommand RerunCancelCommand { get { return _rerunCancelCommand; } }
        public ICommand TareConfirmCommand { get { return _tareConfirmCommand; } }
        public ICommand StartTestCommand { get { return _startTestCommand; } }
        public ICommand UploadCommand { get { return _uploadCommand; } }
        public ICommand ExitCommand { get { return _exitCommand; } }
        public ICommand TsReconnectCommand { get { return _tSReconnectCommand; } }
        public ICommand GoToConnectionModeCommand { get { return _goToConnectionModeCommand; } }
        public ICommand ResetCommand { get { return _resetCommand; } }
        public ICommand SaveAndSkipCommand { get { return _saveAndSkipCommand; } }

        private MvxCommand _testsCommand;
        private MvxCommand _averageCommand;
        private MvxCommand _rerunTestConfirmCommand;
        private MvxCommand _rerunCancelCommand;
        private MvxCommand _tareConfirmCommand;
        private MvxCommand _startTestCommand;
        private MvxCommand _uploadCommand;
        private MvxCommand _exitCommand;
        private MvxCommand _tSReconnectCommand;
        private MvxCommand _goToConnectionModeCommand;
        private MvxCommand _resetCommand;
        private MvxCommand _saveAndSkipCommand;

        /// <summary>
        /// Binds each public command to its handler. SaveAndSkipCommand runs the same handler as
        /// StartTestCommand; that handler's IsMaxDataReached branch and the IsStop path of its
        /// Abort case do the save.
        /// </summary>
        private void InitCommandMethods()
        {
            _startTestCommand = new MvxCommand(OnStartTestCommand);
            _uploadConfirmCommand = new MvxCommand(OnUploadConfirmCommand);
            _cancelUploadCommand = new MvxCommand(OnUploadCancleCommand);
            _uploadCommand = new MvxCommand(OnUploadCommand);
            _goToConnectionModeCommand = new MvxCommand(OnGoToConnectionModeCommand);
            _tSReconnectCommand = new MvxCommand(OnTsReconnectCommand);
            _tareConfirmCommand = new MvxCommand(OnTareConfirmCommand);
            _rerunTestConfirmCommand = new MvxCommand(OnRerunTestConfirmCommand);
            _rerunCancelCommand = new MvxCommand(OnRerunCancelCommand);
            _exitCommand = new MvxCommand(OnExitCommand);
            _averageCommand = new MvxCommand(OnAvgCommand);
            _testsCommand = new MvxCommand(OnTestCommand);
            _resetCommand = new MvxCommand(OnReset);
            _saveAndSkipCommand = new MvxCommand(OnStartTestCommand);
        }
        #endregion

        /// <summary>
        /// Status text saved before a countdown starts, restored if the user presses again to
        /// cancel the countdown.
        /// </summary>
        private string _previousStatus;
        public string PreviousStatus
        {
            get
            {
                return _previousStatus;
            }
            set
            {
                _previousStatus = value;
            }
        }

        /// <summary>
        /// Button text saved before it switches to the stop text, restored when a countdown is
        /// cancelled.
        /// </summary>
        private string _lastStartTest;
        public string LastStartTest
        {
            get
            {
                return _lastStartTest;
            }
            set
            {
                _lastStartTest = value;
            }
        }

        /// <summary>
        /// Discards the samples of the current line and clears the force-limit state so the same
        /// measurement can be run again. MaxForce is set to 999999f, and IsStop false makes the
        /// next start press restart the countdown instead of saving.
        /// </summary>
        private void OnReset()
        {
            if (_testData.CurrentMeasurement != null)
            {
                var mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
                ValueLists.ElementAt(CurrentLine).Clear();
            }
            if(IsMaxDataReached){
                IsMaxDataReached = false;
            }
            DataIsReset = true;
            CurrentValue = "";
            RaisePropertyChanged(() => ValueLists);
            if (_testData.CurrentMeasurement != null)
                _testData.CurrentMeasurement.MaxForce = 999999f;
            IsStop = false;
        }

        /// <summary>
        /// Saves the current measurement and then reads CurrentMeasurement again, so the label
        /// names whichever measurement is current after the save; the label is left alone when none
        /// is.
        /// </summary>
        private void OnSaveAndSkip(){
            var mapHand = "";
            _testData.CurrentMeasurement.SaveAndFinishMeasurement();
            if(_testData.CurrentMeasurement != null){
                mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
            }

            DataIsReset = true;
        }
        /// <summary>
        /// Switches to the averages tab, and only once all measurements are finished; OnTestCommand
        /// is the reverse and likewise does nothing before then.
        /// </summary>
        private void OnAvgCommand()
        {
            if (_isAllTestFinished)
            {
                IsRunAvgStart = true;
                IsRunTestStart = false;
                IsTestsPres = false;
                IsAvgPres = true;
            }
        }

        private void OnTestCommand()
        {
            if (_isAllTestFinished)
            {
                IsRunTestStart = true;
                IsRunAvgStart = false;
                IsTestsPres = true;
                IsAvgPres = false;
            }
        }

        /// <summary>
        /// A single start button press. It first checks the adapter and device, then in order:
        /// WaitingForRerunAll runs ReRunAll; IsMaxDataReached saves and advances; a rerun after the
        /// end with no current measurement cancels back to the finished state; otherwise the
        /// current measurement status picks the action.
        /// </summary>
        private void OnStartTestCommand()
        {
            // Refreshes the connection state before HasDeviceConnected is read below.
            _managementService.CheckConnectionStatus();
            if (ConnectionService.BluetoothStatus == BluetoothAdapterStatus.Enabled)
            {
                if (ConnectionService.HasDeviceConnected)
                {

                    if(!WaitingForRerunAll){
                        // Null when no measurement is current; the Running case appends the count
                        // to it for the status text.
                        var mapHand = _testData.CurrentMeasurement != null ? _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R" : null;
                        if(IsMaxDataReached){
                            _testData.CurrentMeasurement.SaveAndFinishMeasurement();
                            if(_testData.CurrentMeasurement != null){
                                mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                                StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
                            }
                            DataIsReset = true;
                            IsStop = false;
                            CurrentValue = "";
                            isATestRunning = false;
                            IsMaxDataReached = false;
                            StopWhenRunning = false;
                        }else
                        if (_isRerunAfterAllFinish && _testData.CurrentMeasurement == null)
                        {

                            StartTest = Localizer.GetText("Rerun");
                            CurrentStatus = Localizer.GetText("TestFinish");
                            WaitingForRerunAll = true;
                            _isRerun = false;
                            IsReTest = false;
                            IsShownReady = false;
                            IsShownStatus = true;
                            isATestRunning = false;
                            _testData.StopCountDown();
                            IsStopPlayStartSound = true;
                            IsPlayStopSound = true;
                            IsAllTestFinished = _testData.Measurements.All(x => x.MeasurementStatus == MeasurementStatus.Finished);
                        }else{
                            switch (_testData.CurrentMeasurement.MeasurementStatus) {
                                // Start
                                case MeasurementStatus.NotYetStart:
                                    // A non-zero DelaySecond means a countdown is running, so this
                                    // press cancels it and restores the saved button text and
                                    // status, or the finished-run texts for a rerun after the end.
                                    // Otherwise the texts are saved and a new countdown starts,
                                    // and OnDelayChanged starts the measurement at zero.
                                    if(_testData.DelaySecond != 0){

                                        if(_isRerunAfterAllFinish){

                                            StartTest = Localizer.GetText("Rerun");
                                            CurrentStatus = Localizer.GetText("TestFinish");
                                            WaitingForRerunAll = true;
                                        }
                                        else{
                                            StartTest = LastStartTest;
                                            CurrentStatus = PreviousStatus;
                                        }
                                        _isRerun = false;
                                        IsReTest = false;
                                        IsShownReady = false;
                                        IsShownStatus = true;
                                        isATestRunning = false;
                                        _testData.StopCountDown();
                                        IsStopPlayStartSound = true;
                                        IsPlayStopSound = true;
                                        return;
                                    }
                                    LastStartTest = StartTest;
                                    StartTest = Localizer.GetText("StopTest");
                                    PreviousStatus = CurrentStatus;
                                    IsShownReady = true;
                                    IsShownStatus = false;
                                    CurrentValue = "";
                                    isATestRunning = true;
                                    _testData.StartCountDown();
                                    IsPlayStartSound = true;
                                    break;
                                case MeasurementStatus.Abort:
                                    // Without IsStop, for example after OnReset, an aborted
                                    // measurement behaves like one not yet started. With IsStop
                                    // set by a stop or the force limit, the press saves the
                                    // recorded data and moves on, which is what the SaveAndSkip
                                    // label promises.
                                    if(!IsStop){
                                        if(_testData.DelaySecond != 0){
                                            StartTest = LastStartTest;
                                            _isRerun = false;
                                            IsReTest = false;
                                            IsShownReady = false;
                                            IsShownStatus = true;
                                            CurrentStatus = PreviousStatus;
                                            isATestRunning = true;
                                            _testData.StopCountDown();
                                            IsStopPlayStartSound = true;
                                            IsPlayStopSound = true;
                                        }
                                        else{
                                            LastStartTest = StartTest;
                                            StartTest = Localizer.GetText("StopTest");
                                            PreviousStatus = CurrentStatus;
                                            IsShownReady = true;
                                            IsShownStatus = false;
                                            CurrentValue = "";
                                            isATestRunning = true;
                                            _testData.StartCountDown();
                                            IsPlayStartSound = true;
                                        }
                                    } else{
                                        _testData.CurrentMeasurement.SaveAndFinishMeasurement();
                                        if(_testData.CurrentMeasurement != null){
                                            mapHand = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                                            StartTest = string.Format(Localizer.GetText("StartNextTest"), mapHand, _testData.CurrentMeasurement.Count);
                                        }
                                        DataIsReset = true;
                                        IsShownReady = false;
                                        IsShownStatus = true;
                                        CurrentValue = "";
                                    }
                                    IsStop = false;
                                    IsMaxDataReached = false;                            
                                    break;
                                // A press while running stops the measurement. If its line
                                // received no samples, InitMeasurementData fills it so the graph
                                // has data. The button becomes SaveAndSkip and IsStop is set, so a
                                // later press in the Abort case saves instead of restarting.
                                case MeasurementStatus.Running:
                                    var name = mapHand + _testData.CurrentMeasurement.Count;

                                    // Guards the index because CurrentLine is -1 after an abort
                                    // and ValueLists has only six slots.
                                    if (CurrentLine >= 0 && CurrentLine < 6)
                                    {
                                        var currentValues = ValueLists.ElementAt(CurrentLine);
                                        if (currentValues == null || (currentValues != null && currentValues.Count == 0))
                                        {
                                            ValueLists[CurrentLine] = _testData.CurrentMeasurement.InitMeasurementData();
                                        }
                                    }
                                    _managementService.StopTest();
                                    IsShownReady = false;
                                    IsShownStatus = true;
                                    isATestRunning = true;
                                    CurrentStatus = string.Format(Localizer.GetText("TestStop"), name);
                                    StartTest = SaveAndSkip;
                                    CurrentLine = _testData.Measurements.IndexOf(_testData.CurrentMeasurement);
                                    IsStop = true;
                                    IsPlayStopSound = true;
                                    StopWhenRunning = true;
                                    // Stopping during a rerun that followed a finished run ends
                                    // that rerun mode, so the next press is not taken back to the
                                    // finished screen by the branch above.
                                    if (_isRerunAfterAllFinish){
                                        _isRerunAfterAllFinish = false;
                                    }
                                    break;
                                case MeasurementStatus.Finished:
                                    break;
                            }
                        }
                    }
                    else{
                        ReRunAll();
                    }
                }
                else
                {
                    IsPopupTsConnectionProblem = true;
                }
            }
            else
            {
                IsPopupNoBluetoothShown = true;
            }
        }

        /// <summary>
        /// True from a user or force-limit stop until the measurement is saved, reset or finishes;
        /// it stops the stop sound from playing twice for one stop.
        /// </summary>
        public Boolean StopWhenRunning {get; private set;}

        /// <summary>
        /// Starts the whole series again: InitForTest supplies new test data, fresh value lists and
        /// new item view models, and the averages and current value are blanked. WaitingForRerunAll
        /// is cleared before InitForTest so the next press reaches the state switch.
        /// </summary>
        private void ReRunAll()
        {
            IsStop = false;
            // Start test
            OnTestCommand();
            isATestRunning = false;
            WaitingForRerunAll = false;

            InitForTest();
            IsAllTestFinished = false;
            RaisePropertyChanged( () => ValueLists );
            IsClearBackground = true;
            RaisePropertyChanged(() => IsClearBackground);
            RightAverageMaxValue = "";
            LeftAverageMaxValue = "";
            RightAverageValue = "";
            LeftAverageValue = "";
            CurrentValue = "";
        }

        /// <summary>
        /// The 9 s wait gives ReconnectToRalvolor time to finish before the connection is checked. If
        /// no device is known, the one stored with the test data is used.
        /// </summary>
        private async void OnTsReconnectCommand()
        {
            if (!ConnectionService.IsBluetoothOn())
            {
                IsPopupNoBluetoothShown = true;
            }
            else
            {
                if (DataModel.ConnectedRalvolor == null)
                {
                    DataModel.ConnectedRalvolor = DataModel.TestData.Ralvolor;
                }
                if (DataModel.ConnectedRalvolor != null)
                {
                    IsPopupTsConnectionProblem = false;
                    IsPopupReconnectShown = true;
                    ConnectingX = string.Format(Localizer.GetText("ConnectingX"), DataModel.ConnectedRalvolor.Name);
                    ConnectionService.ReconnectToRalvolor();
                    await Task.Delay(9000);

                    // The result depends on whether ReconnectToRalvolor finished inside the 9 s
                    // wait; a slower connection still shows the problem popup.
                    if (ConnectionService.HasDeviceConnected == false)
                    {
                        IsPopupTsConnectionProblem = true;
                    }
                    else
                    {
                        IsPopupTsConnectionProblem = false;
                    }
                }
                else
                {
                    DataModel.ConnectedRalvolor = DataModel.TestData.Ralvolor;
                    IsPopupTsConnectionProblem = true;
                }
            }
        }

        /// <summary>
        /// Closes the connection-problem popup before navigating to ConnectionViewModel.
        /// </summary>
        private void OnGoToConnectionModeCommand()
        {
            IsPopupTsConnectionProblem = false;
            ShowViewModel<ConnectionViewModel>();
        }

        /// <summary>
        /// Both getters build a new command on each read, so the view gets a fresh instance every
        /// time it binds.
        /// </summary>
        public MvxCommand<string> FilePathChangeCommand { get { return new MvxCommand<string>(OnFilePathChangeCommand); } }
        public MvxCommand ExceptionAppearCommand { get { return new MvxCommand(OnExceptionAppearCommand); } }

        /// <summary>
        /// The exception popup's command restarts the entire run through ReRunAll instead of trying
        /// to resume the measurement that failed.
        /// </summary>
        private void OnExceptionAppearCommand(){
            ReRunAll();
        }
        private bool _isDeleteFolder;

        public bool IsDeleteFolder
        {
            get
            {
                return _isDeleteFolder;
            }
            set
            {
                _isDeleteFolder = value;
                RaisePropertyChanged(() => IsDeleteFolder);
            }
        }

        /// <summary>
        /// FilePath, which UploadConfirmAsync sends as the attachment, is set in this class only
        /// through this command.
        /// </summary>
        private void OnFilePathChangeCommand(string _filePath)
        {
            FilePath = _filePath;
        }

        /// <summary>
        /// Checks the network, then the input fields; only when both pass does it store the
        /// timestamp and patient number in the data model, build the CSV file name from the device
        /// id, currentTime and patient number, set IsUpload and start UploadConfirmAsync on a
        /// thread-pool task. A missing network shows the connection error instead.
        /// </summary>
        private void OnUploadCommand()
        {
            if (_networkConnectionHelper.CheckNetworkConnection()) {
                if (InputFieldsValid()) {
                    IsSendingMsgShown = true;
                    IsErrMsgShown = false;

                    DataModel.TestData.Timestamp = CurrentTimestamp;
                    DataModel.TestParamater.PatientNumber = PatientNumber;
                    FileName = string.Format(Localizer.GetText("CSVFileName"), _testData.Ralvolor.DeviceId, currentTime, PatientNumber);
                    DtModel = DataModel;
                    IsUpload = true;
                    Task.Factory.StartNew(UploadConfirmAsync);
                }
            } else {
                IsErrMsgShown = true;
                ErrorMessage = ErrMsgUploadConnectionTrouble;
            }
        }
        
        /// <summary>
        /// Checks in a fixed order and stops at the first failure: an empty email, then an email
        /// that does not match the pattern, then an empty patient number. Only that one error
        /// message is shown.
        /// </summary>
        private bool InputFieldsValid() {
            if (string.IsNullOrEmpty(ReceiverEmail)) {
                IsErrMsgShown = true;
                ErrorMessage = ErrMsgEmailEmpty;
                return false;
            }
            if (!IsEmailMatchFormat(ReceiverEmail)) {
                IsErrMsgShown = true;
                ErrorMessage = ErrMsgEmailInvalid;
                return false;
            }
            if (string.IsNullOrEmpty(PatientNumber)) {
                IsErrMsgShown = true;
                ErrorMessage = ErrMsgPatientNumberEmpty;
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Matches the address against the pattern case-insensitively with a 250 ms limit; a match
        /// that times out counts as invalid. InputFieldsValid rejects null and empty input before
        /// this is called.
        /// </summary>
        private bool IsEmailMatchFormat(string receiverEmail) {
            try {
                return Regex.IsMatch(receiverEmail,
                                     @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                                     RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            } 
            catch (RegexMatchTimeoutException) {
                return false;
            }
        }

        /// <summary>
        /// Stops both sounds, sets _isExitAndClear so further countdown ticks do nothing, stops a
        /// running measurement and clears all test data. If the instruction flag is set, it is
        /// reset and the app goes to TestParameterViewModel and closes this screen; otherwise it
        /// navigates back.
        /// </summary>
        private void OnExitCommand(){
            IsPopupClearAllShown = false;
            IsStopPlayStartSound = true;
            IsStopPlayStopSound = true;
            _isExitAndClear = true;
            if (_testData.CurrentMeasurement != null && _testData.CurrentMeasurement.MeasurementStatus == MeasurementStatus.Running)
            {
                _managementService.StopTest();
            }

            _testData.ClearAllData();
            if(Localizer.IsStartTestCallInstruction()){
                Localizer.StartTestCallInstruction(false);
                ShowViewModel<TestParameterViewModel>();
                Close(this);
            }else{
                OnBackCommand();
            }            
        }

        /// <summary>
        /// Closes the confirm popup, asks for a tare calibration followed by a fresh tare reading,
        /// and shows the success popup after both calls return.
        /// </summary>
        private void OnTareConfirmCommand()
        {
            IsPopupConfirmMessageTareButton = false;
            _managementService.CalibratTare();
            _managementService.GetTare();
            IsPopupSuccessfullMessageTareButton = true;
        }

        /// <summary>
        /// No change notification; OnDelayChanged reads it at zero to choose ReTest over
        /// StartNewTest.
        /// </summary>
        public bool IsReTest{
            get{
                return _isReTest;
            }
            set{
                _isReTest = value;
            }
        }

        /// <summary>
        /// Set when all tests are finished, so the next start press runs ReRunAll; cleared by
        /// ReRunAll, a rerun confirm and ReTest.
        /// </summary>
        public bool WaitingForRerunAll { get; private set; }

        /// <summary>
        /// Set when OnDataUpdated stops a test at the limit; the next start press then saves the
        /// measurement through its first branch.
        /// </summary>
        public bool IsMaxDataReached {get; private set;}

        /// <summary>
        /// Confirms a single-measurement rerun by starting a countdown with IsReTest set, so
        /// OnDelayChanged calls ReTest at zero. When no measurement is current, all tests were done
        /// and _isRerunAfterAllFinish is set so that a cancel returns to the finished screen.
        /// </summary>
        private void OnRerunTestConfirmCommand()
        {
            //Start logic of retest
            WaitingForRerunAll = false;

            //Run start or run avg
            isATestRunning = true;
            OnTestCommand();
            if (_testData.CurrentMeasurement == null){
                _isRerunAfterAllFinish = true;
                _isRerun = true;
                LastStartTest = StartTest;

                IsStartTestVisible = true;

                RaisePropertyChanged(() => ValueLists);
                IsTareButtonEnabled = false;
                IsPopupRerunTestShown = false;
                RerunEnabled = false;
                StartTest = Localizer.GetText("StopTest");

                IsShownReady = true;
                IsShownStatus = false;
                IsReTest = true;
                CurrentValue = "";
                _testData.StartCountDown();
                IsPlayStartSound = true;
                return;
            }else{
                _isRerun = true;

                IsStartTestVisible = true;

                IsTareButtonEnabled = false;
                IsPopupRerunTestShown = false;
                RerunEnabled = false;
                LastStartTest = StartTest;
                StartTest = Localizer.GetText("StopTest");
                PreviousStatus = CurrentStatus;

                IsShownReady = true;
                IsShownStatus = false;
                IsReTest = true;
                CurrentValue = "";
                _testData.StartCountDown();
                IsPlayStartSound = true;
            }
        }
        /// <summary>
        /// Makes the measurement chosen in ShowPopupRerunTest current again, points CurrentLine at
        /// its slot and asks the management service to retest it. That hand's averages are blanked
        /// because they no longer match the data; OnMeasurementFinished fills them again.
        /// </summary>
        private void ReTest(){
            // Start test
            OnTestCommand();

            // The current measurement is cleared before the selected one is assigned in its place.
            _testData.ClearCurrentMeasurement();

            _testData.CurrentMeasurement = _selectedMeasurement;

            CurrentLine = _testData.Measurements.IndexOf(_selectedMeasurement);

            Hand = _selectedMeasurement.Hand;
            var mapHand = Hand == Hand.Left ? "L" : "R";
            var name = mapHand + _selectedMeasurement.Count;
            IsShownReady = false;
            IsShownStatus = true;
            CurrentStatus = string.Format(Localizer.GetText("TestRunning"), name);
            CurrentValue = "0.0";
            ValueListColor[CurrentLine] = name;
            WaitingForRerunAll = false;

            if (_isRerunAfterAllFinish)
            {
                IsAllTestFinished = false;

                RaisePropertyChanged(() => ValueLists);
                if (mapHand == "L"){
                    LeftAverageMaxValue = "";
                    LeftAverageValue = "";
                }else{
                    RightAverageMaxValue = "";
                    RightAverageValue = "";
                }
            }

            _managementService.ReTest(_selectedMeasurement);

            if (_selectedMeasurement.Hand == Hand.Left)
            {
                LeftAverageValue = "";
                LeftAverageMaxValue = "";
            }
            if (_selectedMeasurement.Hand == Hand.Right)
            {
                RightAverageValue = "";
                RightAverageMaxValue = "";
            }
            if (TestStarted != null)
            {            
                TestStarted(this, null);
            }
        }

        /// <summary>
        /// Closes the rerun popup and stops the timer if one exists and is running.
        /// </summary>
        private void OnRerunCancelCommand()
        {
            IsPopupRerunTestShown = false;
            RerunEnabled = false;
            if (_timer != null)
            {
                if (_timer.IsRunning)
                {
                    _timer.Stop();
                }
            }
        }

        #region Calculator the avg left and right average value of test
        /// <summary>
        /// Builds the left-hand average curve sample by sample from three of the six lists, chosen
        /// by sequence and starting hand: Alternative with left first uses 0, 1, 2; Alternative
        /// with right first uses 3, 4, 5; Consecutive with left first uses 0, 2, 4; Consecutive
        /// with right first uses 1, 3, 5. The length comes from list 0, so the other lists it uses
        /// need at least that many entries.
        /// </summary>
        private List<float> getLeftAvgValues(List<float>[] valueList)
        {
            var avgValues = new List<float>();
            var avgLength = valueList[0].Count;
            var isLeftHandFirst = this.IsLeftFirst;

            var isAlter = _testData.TestParameter.SequenceOfTest == SequenceTest.Alternative ? true : false;

            float totalValuePerTimes = 0, avgValuePerTimes = 0;

            for (var j = 0; j < avgLength; j++)
            {
                if (isAlter && isLeftHandFirst)
                {
                    for (var i = 0; i < 3; i++)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                else if (isAlter && !isLeftHandFirst)
                {
                    for (var i = 3; i < 6; i++)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                else if (!isAlter && isLeftHandFirst)
                {
                    for (var i = 0; i < 6; i = i + 2)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                else if (!isAlter && !isLeftHandFirst)
                {
                    for (var i = 0; i < 6; i = i + 2)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i + 1][j];
                    }
                }
                // Divides by three and clamps negatives to 0: samples 3.0, 4.5 and -1.5 give 6.0 /
                // 3 = 2.0, while -3, 0 and 0 give -1, stored as 0.
                avgValuePerTimes = totalValuePerTimes / 3;
                if (avgValuePerTimes >= 0)
                {
                    avgValues.Add(avgValuePerTimes);

                }
                else
                {
                    avgValues.Add(0);
                } 
                totalValuePerTimes = 0;
                avgValuePerTimes = 0;
            }
            return avgValues;
        }

        /// <summary>
        /// Mirror of getLeftAvgValues that takes the other three lists for the right hand, for
        /// example 3, 4, 5 for Alternative with left first and 1, 3, 5 for Consecutive with left
        /// first. It also uses the length of list 0, divides by three and clamps at zero.
        /// </summary>
        private List<float> getRightAvgValues(List<float>[] valueList)
        {
            var avgValues = new List<float>();
            var avgLength = valueList[0].Count;
            var isLeftHandFirst = this.IsLeftFirst;

            var isAlter = _testData.TestParameter.SequenceOfTest == SequenceTest.Alternative ? true : false;

            float totalValuePerTimes = 0, avgValuePerTimes = 0;

            for (var j = 0; j < avgLength; j++)
            {
                if (isAlter && isLeftHandFirst)
                {
                    for (var i = 3; i < 6; i++)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                else if (isAlter && !isLeftHandFirst)
                {
                    for (var i = 0; i < 3; i++)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                else if (!isAlter && isLeftHandFirst)
                {
                    for (var i = 0; i < 6; i = i + 2)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i + 1][j];
                    }
                }
                else if (!isAlter && !isLeftHandFirst)
                {
                    for (var i = 0; i < 6; i = i + 2)
                    {
                        totalValuePerTimes = totalValuePerTimes + valueList[i][j];
                    }
                }
                avgValuePerTimes = totalValuePerTimes / 3;
                if (avgValuePerTimes >= 0)
                {
                    avgValues.Add(avgValuePerTimes);
                }
                else
                {
                    avgValues.Add(0);
                }
                totalValuePerTimes = 0;
                avgValuePerTimes = 0;
            }
            return avgValues;             
        }
        #endregion
        private IMeasurement _selectedMeasurement;
        /// <summary>
        /// Opens the rerun popup for the given measurement unless it is null or a test is running.
        /// The wait uses TimeSpan.Seconds, the seconds part only, so a difference of 1 min 15 s
        /// gives 15.
        /// </summary>
        public void ShowPopupRerunTest(IMeasurement measurement)
        {
            if (measurement != null && !isATestRunning)
            {
                _selectedMeasurement = measurement;
                var name = _selectedMeasurement.Hand == Hand.Left ? "L" : "R";
                _rerunReadyInSecond = (measurement.ReadyTime - DateTime.Now).Seconds;
                RerunTestMessage = string.Format(Localizer.GetText("RerunTest"), name + _selectedMeasurement.Count);
                RerunEnabled = true;
                IsPopupRerunTestShown = true;
            }
        }

        /// <summary>
        /// Splits the measurements by hand into two item lists, each item getting the test data,
        /// this view model and the management service; measurements with any other hand value are
        /// left out. Both hints start as "N/A".
        /// </summary>
        private void CreateTestItem()
        {
            LeftTestItemViewModels = new ObservableCollection<TestItemViewModel>();
            RightTestItemViewModels = new ObservableCollection<TestItemViewModel>();

            foreach (var measurement in _testData.Measurements)
            {
                switch (measurement.Hand)
                {
                    case Hand.Left:
                        LeftTestItemViewModels.Add(new TestItemViewModel(measurement, _testData, this, _managementService));
                        break;
                    case Hand.Right:
                        RightTestItemViewModels.Add(new TestItemViewModel(measurement, _testData, this, _managementService));
                        break;
                }
            }
            RightHint = LeftHint = "N/A";
        }

        /// <summary>
        /// Runs when the countdown for a normal test ends and does nothing if no measurement is
        /// current. It calls the measurement's StopMeasurement, points CurrentLine and the line
        /// label at it and disables tare, then asks the management service to start and raises
        /// TestStarted.
        /// </summary>
        private void StartNewTest()
        {
            if (_testData.CurrentMeasurement != null)
            {
                // Start test
                OnTestCommand();
                _testData.CurrentMeasurement.StopMeasurement();
                CurrentLine = _testData.Measurements.IndexOf(_testData.CurrentMeasurement);

                var name = _testData.CurrentMeasurement.Hand == Hand.Left ? "L" : "R";
                name += _testData.CurrentMeasurement.Count;

                ValueListColor[CurrentLine] = name;

                IsTareButtonEnabled = false;
                StartTest = Localizer.GetText("StopTest");

                IsShownReady = false;
                IsShownStatus = true;
                CurrentStatus = string.Format(Localizer.GetText("TestRunning"), name);
                CurrentValue = "0.0";
                Hand = _testData.CurrentMeasurement.Hand;

                _managementService.StartTest();

                if (TestStarted != null)
                {
                    TestStarted(this, null);
                }
            }
        }

        #region Async Send Email
        /// <summary>
        /// Runs on a thread-pool task and sends the email synchronously, so the property changes
        /// below are raised from that thread. Success closes the popup, shows the status popup,
        /// enables tare again and sets IsDeleteFolder; failure shows the connection error in the
        /// popup. Either way a changed receiver address is saved as the last one used.
        /// </summary>
        private void UploadConfirmAsync(){
            var emailSubject = string.Format(Localizer.GetText("SubjectTitle"), _testData.Ralvolor.DeviceId.ToString(), currentTime, PatientNumber);
            _sendEmailHelper.SendEmail(FilePath, emailSubject, ReceiverEmail);
            IsSendingMsgShown = false;

            IsSendMailSuccessfully = _sendEmailHelper.IsSendMailSuccessfully;
            RaisePropertyChanged(() => IsSendMailSuccessfully);
            RaisePropertyChanged(() => SendingEmailStatus);

            if (IsSendMailSuccessfully) {
                IsPopupUploadConfirmShown = false;
                IsPopupSendingEmailStatus = true;
                IsTareButtonEnabled = true;
                IsUpload = false;            
                IsDeleteFolder = true;

            } else {
                IsErrMsgShown = true;
                ErrorMessage = ErrMsgUploadConnectionTrouble;
            }       
            if (ReceiverEmail != Localizer.UserSettingsLoader.LastReceiverEmail) {
                Localizer.ChangeReceiverEmail(ReceiverEmail);
            }
        }
        #endregion         
    }
}
