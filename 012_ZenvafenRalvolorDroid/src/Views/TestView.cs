/*
 * Runs the landscape test screen. It shows a per-test line graph or an averages graph for the left
 * and right hands, both fed by a TestViewModel through MvvmCross bindings. Most bound properties
 * do their work in their setters: they switch graphs, highlight the active hand, play or stop
 * sounds, and open or close popups through the inherited SetPopupLayout and IsPopupShowed. When
 * IsUpload turns true, the screen creates a timestamped folder and writes a CSV file and a PDF
 * into it. The PDF embeds snapshots of the graph area, taken by briefly switching between the two
 * graphs. A later IsDeleteFolder removes that same folder through the stored path field.
 */
using System;
using System.IO;
using System.Windows.Input;
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Zenvafen.Ralvolor.Bluetooth.Droid;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Controls;
using Zenvafen.Ralvolor.Droid.Helpers;
using Zenvafen.Ralvolor.Droid.Views.Base;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.ViewModels;
using iTextSharp.text;
using iTextSharp.text.pdf;


namespace Zenvafen.Ralvolor.Droid.Views
{
    /// <summary>
    /// The screen is locked to landscape. IsPopupShowed, SetPopupLayout and the Bluetooth, Wi-Fi
    /// and reconnect popup flags are inherited from ConnectionPopupView.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Landscape)]
    public class TestView : ConnectionPopupView
    {
        private TestLineGraph _testLineGraph;
        private AvgLineGraph _avgLineGraph;
        private TextView _leftText;
        private TextView _rightText;
        private ImageView _leftImage;
        private ImageView _rightImage;
        private TextView _currentValue;
        private TextView _valueHint;
        private TextView _unit;
        private Button _uploadBtn;
        private Button _tareBtn;
        private TextView _readyInSeconds;
        /// <summary>
        /// Holds the player for the start cue. Each play replaces it with a freshly created
        /// MediaPlayer, and a stop releases it only when it is still playing.
        /// </summary>
        private MediaPlayer _playerStart;
        private MediaPlayer _playerStop;
        public AudioManager audioManagerStart;
        public AudioManager audioManagerStop;
        public StreamWriter write;
        /// <summary>
        /// These three strings are bound from the view model and only read when the PDF details
        /// table is built.
        /// </summary>
        private string _sequenceTest;
        private string _ralvolorID;
        private string _tfPatientNumber;
        private string _currentValueTxt;
        private bool _isRunTestStart;
        private bool _isRunAvgStart;
        private string _readyInSecond;
        private Hand _hand;
        private bool _isPlayStartSound;
        private bool _isPlayStopSound;
        private bool _isStopPlaySound;
        private bool _isStopPlayStopSound;
        private bool _isPopupSendingEmailStatus;
        private bool _isPopupClearAllShown;
        private bool _isPopupUploadConfirmShown;
        private bool _isPopupSendingEmailShown;
        private bool _isPopupRerunTestShown;
        private bool _isPopupTsConnectionProblem;
        private bool _isPopupConfirmMessageTareButton;
        private bool _isPopupSuccessfullMessageTareButton;
        private bool _isPopupMaxDataReachedShown;
        private bool _isPopupException;
        private bool _isFinishAllTest;
        private bool _isTestsPres;
        private bool _isAvgPres;
        private bool _isUpload;
        /// <summary>
        /// Folder of the most recent upload. IsUpload sets it, and IsDeleteFolder deletes this
        /// folder, so a delete only makes sense after an upload has run.
        /// </summary>
        private string path;
        private string _fileName;
        /// <summary>
        /// Bound data model; exportCsv passes it whole to the CSV helper, and exportPDF reads
        /// DominantHand and DurationTime from its TestParamater.
        /// </summary>
        IDataModel _dataModel;
        string _timestamp;
        bool _isDeleteFolder;
        /// <summary>
        /// Bitmap from the latest CaptureScrollContent call. Each capture overwrites it, so callers
        /// must use the result before capturing again.
        /// </summary>
        Android.Graphics.Bitmap _scrollImage;
        private LinearLayout _scrollLinear;

        public ICommand TareConfirmCommand { get; set; }
        public ICommand RerunTestConfirmCommand { get; set; }
        /// <summary>
        /// Bound to the view model. It receives the new upload folder path before any file is
        /// written into it.
        /// </summary>
        public MvxCommand<string> FilePathChangeCommand { get; set; }
        /// <summary>
        /// Executed with a null parameter when the exception popup is dismissed; the
        /// null-conditional call skips it if nothing is bound.
        /// </summary>
        public MvxCommand ExceptionAppearCommand { get; set; }

        protected override void  OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        /// <summary>
        /// Stops and releases the start player only while it is playing; a player that already
        /// finished is left as it is.
        /// </summary>
        void Stop_StartingSound()
        {
            if (_playerStart != null)
            {
                if (_playerStart.IsPlaying)
                {
                    _playerStart.Stop();
                    _playerStart.Release();
                }
            }
        }

        void Stop_StopingSound()
        {
            if (_playerStop != null)
            {
                if (_playerStop.IsPlaying)
                {
                    _playerStop.Stop();
                    _playerStop.Release();
                }
            }
        }

        /// <summary>
        /// Creates a new player from the raw TestStarted resource and starts it at once, so every
        /// call produces a separate playback.
        /// </summary>
        void Play_StartingSound()
        {
            _playerStart = MediaPlayer.Create(this, Resource.Raw.TestStarted);
            _playerStart.Start();
        }

        /// <summary>
        /// Same pattern as the start cue, using the TestStoped resource and the _playerStop field.
        /// </summary>
        void Play_StopingSound()
        {
            _playerStop = MediaPlayer.Create(this, Resource.Raw.TestStoped);
            _playerStop.Start();
        }

        //Additional, for convinience we wrap it inot method of this class
        public void PlayStartingSound()
        {
            // Playback happens only when the bound flag is true, so the view model starts the cue
            // by setting the flag to true. Setting it to false does nothing here.
            if (IsPlayStartSound)
            {
                Play_StartingSound();
            }
        }

        //Additional, for convinience we wrap it inot method of this class
        public void StopStartingSound()
        {
            // Stopping follows the same rule: it is triggered by the view model setting
            // IsStopPlayStartSound to true.
            if (IsStopPlayStartSound)
            {
                Stop_StartingSound();
            }
        }

        //Additional, for convinience we wrap it inot method of this class
        public void PlayStoppingSound()
        {
            if (IsPlayStopSound)
            {
                Play_StopingSound();
            }
        }

        //Additional, for convinience we wrap it inot method of this class
        public void StopStopingSound()
        {
            if (IsStopPlayStopSound)
            {
                Stop_StopingSound();
            }
        }

        /// <summary>
        /// Plain storage; the value only appears as the sequence line of the PDF details table.
        /// </summary>
        public string ChooseSequenceTest
        {
            get { return _sequenceTest; }
            set { _sequenceTest = value; }
        }
        public string RalvolorID
        {
            get { return _ralvolorID; }
            set { _ralvolorID = value; }
        }
        public string PatientNumber
        {
            get { return _tfPatientNumber; }
            set { _tfPatientNumber = value; }
        }

        /// <summary>
        /// Looks up every control once after the layout is set. CreateBinding later binds the graph
        /// fields captured here, so they must already be assigned by then.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            FindViewById(Resource.Id.btn_exit).Click += OnExitButtonClick;
            // The tare button opens its confirmation popup directly, without going through the
            // bound IsPopupConfirmMessageTareButton flag.
            FindViewById(Resource.Id.tareBtn).Click += delegate { ShowPopupConfirmMessageTareButton(); };

            _testLineGraph = FindViewById<TestLineGraph>(Resource.Id.testLineGraph);
            _avgLineGraph = FindViewById<AvgLineGraph>(Resource.Id.avgLineGraph);

            _leftText = FindViewById<TextView>(Resource.Id.lefthand_text);
            _rightText = FindViewById<TextView>(Resource.Id.righthand_text);
            _leftImage = FindViewById<ImageView>(Resource.Id.lefthand_image);
            _rightImage = FindViewById<ImageView>(Resource.Id.righthand_image);
            _currentValue = FindViewById<TextView>(Resource.Id.currentValue);
            _valueHint = FindViewById<TextView>(Resource.Id.valueHint);
            _unit = FindViewById<TextView>(Resource.Id.unit);

            _readyInSeconds = FindViewById<TextView>(Resource.Id.readyInSecond);

            // Starts on the test graph, with the averages graph hidden but still taking up layout
            // space.
            _avgLineGraph.Visibility = ViewStates.Invisible;
            _testLineGraph.Visibility = ViewStates.Visible;

            _uploadBtn = FindViewById<Button>(Resource.Id.uploadBtn);

            _tareBtn = FindViewById<Button>(Resource.Id.tareBtn);
        }

        /// <summary>
        /// With no popup open, back behaves like the exit button and asks to clear all. With a
        /// popup open, back closes it only if it is not one of the listed blocking popups.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsPopupShowed)
            {
                // Any of these flags keeps the popup on screen, so it can only be closed by its
                // own button or by the view model clearing the flag.
                if (!IsPopupNoBluetoothShown && !IsPopupNoWifiShown && !IsPopupReconnectShown && !IsPopupTsConnectionProblem && !IsPopupSendingEmailShown && !IsPopupSendingEmailStatus && !IsPopupSuccessfullMessageTareButton && !IsPopupMaxDataReachedShown)
                {
                    IsPopupShowed = false;
                }
            }
            else
            {
                ShowPopupClearAll();
            }
        }

        /// <summary>
        /// Binds view properties and graph properties to the view model. The setters then react to
        /// each change the view model pushes.
        /// </summary>
        protected override void CreateBinding()
        {
            base.CreateBinding();
            // The graph targets are taken from the fields as they are at this moment, which is why
            // InitView must have assigned them first.
            var set = this.CreateBindingSet<TestView, TestViewModel>();
            set.Bind(this).For(x => x.IsPopupSendingEmailStatus).To(vm => vm.IsPopupSendingEmailStatus);

            set.Bind(this).For(x => x.IsPopupClearAllShown).To(vm => vm.IsPopupClearAllShown);

            set.Bind(this).For(x => x.IsPopupUploadConfirmShown).To(vm => vm.IsPopupUploadConfirmShown);

            set.Bind(this).For(x => x.IsPopupRerunTestShown).To(vm => vm.IsPopupRerunTestShown);

            set.Bind(this).For(x => x.IsPopupTsConnectionProblem).To(vm => vm.IsPopupTsConnectionProblem);

            set.Bind(this).For(x => x.IsPopupConfirmMessageTareButton).To(vm => vm.IsPopupConfirmMessageTareButton);

            set.Bind(this).For(x => x.IsPopupMaxDataReachedShown).To(vm => vm.IsPopupMaxDataReachedShown);

            set.Bind(this).For(x => x.IsPopupSuccessfullMessageTareButton).To(vm => vm.IsPopupSuccessfullMessageTareButton);

            // The view property and view model property names differ here, as they do for
            // IsFinished→IsAllTestFinished, DataModel→DtModel and
            // IsFinishAllTest→IsAvailableForTestAvg.
            set.Bind(this).For(x => x.IsPopupSendingEmailShown).To(vm => vm.IsPopupSendingEmail);

            set.Bind(_testLineGraph).For(x => x.IsLeftFirst).To(vm => vm.IsLeftFirst);

            set.Bind(_testLineGraph).For(x => x.ValueLists).To(vm => vm.ValueLists);

            set.Bind(_testLineGraph).For(x => x.CurrentLine).To(vm => vm.CurrentLine);

            set.Bind(_testLineGraph).For(x => x.IsFinished).To(vm => vm.IsAllTestFinished);

            set.Bind(_avgLineGraph).For(x => x.LeftAverageData).To(vm => vm.LeftAverageData);

            set.Bind(_avgLineGraph).For(x => x.RightAverageData).To(vm => vm.RightAverageData);

            set.Bind(this).For(x => x.Hand).To(vm => vm.Hand);

            set.Bind(this).For(x => x.IsSendMailSuccessfully).To(vm => vm.IsSendMailSuccessfully);

            set.Bind(this).For(x => x.IsRunAvgStart).To(vm => vm.IsRunAvgStart);

            set.Bind(this).For(x => x.IsRunTestStart).To(vm => vm.IsRunTestStart);

            // Both graphs share the same X value from the view model.
            set.Bind(_testLineGraph).For(x => x.GraphX).To(vm => vm.GraphX);

            set.Bind(_avgLineGraph).For(x => x.GraphX).To(vm => vm.GraphX);

            set.Bind(this).For(a => a.IsAvgPres).To(vm => vm.IsAvgPres);

            set.Bind(this).For(x => x.IsTestsPres).To(vm => vm.IsTestsPres);

            set.Bind(_testLineGraph).For(x => x.ValueListColor).To(vm => vm.ValueListColor);

            set.Bind(_testLineGraph).For(x => x.IsClearBackground).To(vm => vm.IsClearBackground);

            set.Bind(this).For(x => x.ReadyInSecond).To(vm => vm.ReadyInSecond);

            set.Bind(this).For(x => x.IsPlayStartSound).To(vm => vm.IsPlayStartSound);

            set.Bind(this).For(x => x.IsPlayStopSound).To(vm => vm.IsPlayStopSound);

            set.Bind(this).For(x => x.IsStopPlayStartSound).To(vm => vm.IsStopPlayStartSound);

            set.Bind(this).For(x => x.IsStopPlayStopSound).To(vm => vm.IsStopPlayStopSound);

            set.Bind(this).For(x => x.IsUpload).To(vm => vm.IsUpload);

            set.Bind(this).For(x => x.ChooseSequenceTest).To(vm => vm.ChooseSequenceTest);

            set.Bind(this).For(x => x.RalvolorID).To(vm => vm.RalvolorID);

            set.Bind(this).For(x => x.DataModel).To(vm => vm.DtModel);

            set.Bind(this).For(x => x.FileName).To(vm => vm.FileName);

            set.Bind(this).For(x => x.PatientNumber).To(vm => vm.PatientNumber);

            set.Bind(this).For(x => x.CurrentTimestamp).To(vm => vm.CurrentTimestamp);

            set.Bind(this).For(v => v.FilePathChangeCommand).To(vm => vm.FilePathChangeCommand);

            set.Bind(this).For(v => v.IsDeleteFolder).To(vm => vm.IsDeleteFolder);

            set.Bind(this).For(v => v.CurrentValue).To(vm => vm.CurrentValue);

            set.Bind(this).For(x => x.IsPopupException).To(vm => vm.IsPopupException);

            set.Bind(this).For(v => v.ExceptionAppearCommand).To(vm => vm.ExceptionAppearCommand);

            set.Bind(this).For(x => x.IsFinishAllTest).To(vm => vm.IsAvailableForTestAvg);

            // Nothing is bound until Apply runs, and applying pushes the current view model values
            // into the setters below.
            set.Apply();
        }

        /// <summary>
        /// Controls the hint and the unit label shown around the current reading.
        /// </summary>
        public string CurrentValue
        {
            get { return _currentValueTxt; }
            set
            {
                _currentValueTxt = value;
                // The hint and the unit are mutually exclusive: a null or empty value shows the
                // hint and hides the unit, and any other value does the reverse.
                _valueHint.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Invisible;
                _unit.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Only a true value acts. It tells the test graph a run has begun and switches to it, with
        /// the averages graph Gone. False is stored and nothing else changes.
        /// </summary>
        public bool IsRunTestStart
        {
            get { return _isRunTestStart; }
            set
            {
                _isRunTestStart = value;
                if (value)
                {
                    _testLineGraph.IsRunTestStart = true;

                    _testLineGraph.Visibility = ViewStates.Visible;
                    _avgLineGraph.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// This mirrors IsRunTestStart for the averages graph: true shows it and removes the test
        /// graph from layout, and false is only stored.
        /// </summary>
        public bool IsRunAvgStart
        {
            get { return _isRunAvgStart; }
            set
            {
                _isRunAvgStart = value;
                if (value)
                {
                    _avgLineGraph.IsRunAvgStart = true;
                    _avgLineGraph.Visibility = ViewStates.Visible;
                    _testLineGraph.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Supplies the layout resource for this screen to the base view.
        /// </summary>
        protected override int LayoutId
        {
            get { return Resource.Layout.TestView; }
        }

        /// <summary>
        /// Read when the mail status popup opens to choose its background, so it must already be
        /// current when IsPopupSendingEmailStatus turns true.
        /// </summary>
        public bool IsSendMailSuccessfully { get; set; }

        /// <summary>
        /// Displays the countdown text and emphasises one character of it.
        /// </summary>
        public string ReadyInSecond
        {
            get { return _readyInSecond; }
            set
            {
                _readyInSecond = value;
                if (_readyInSecond != null)
                {
                    var spannableText = new SpannableString(_readyInSecond);
                    // Colours and bolds the single character three positions from the end, so the
                    // text needs at least three characters. For example, a 12-character string
                    // styles the span [9,10), which is the character at index 9.
                    spannableText.SetSpan(new ForegroundColorSpan(ColorHelper.DarkPinkFontColor), _readyInSecond.Length - 3, _readyInSecond.Length - 2, SpanTypes.ExclusiveExclusive);
                    spannableText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), _readyInSecond.Length - 3, _readyInSecond.Length - 2, SpanTypes.ExclusiveExclusive);
                    _readyInSeconds.SetText(spannableText, TextView.BufferType.Normal);
                }
            }
        }

        /// <summary>
        /// For Undefined (all tests done) both hands are highlighted. Undefined and unknown values leave the current value's
        /// colour unchanged.
        /// </summary>
        public Hand Hand
        {
            get { return _hand; }
            set
            {
                _hand = value;

                switch (value)
                {
                    // For Left or Right, the chosen hand gets its colour and selected drawable,
                    // the other hand turns grey, and the current value takes the chosen hand's
                    // colour.
                    case Hand.Left:
                        _leftText.SetTextColor(ColorHelper.HandLeftTextColor);
                        _leftImage.SetImageResource(Resource.Drawable.left_hand_left_selected);
                        _rightText.SetTextColor(ColorHelper.GreyFontColor);
                        _rightImage.SetImageResource(Resource.Drawable.right_hand_right_normal);
                        _currentValue.SetTextColor(ColorHelper.HandLeftTextColor);
                        break;
                    case Hand.Right:
                        _leftText.SetTextColor(ColorHelper.GreyFontColor);
                        _leftImage.SetImageResource(Resource.Drawable.left_hand_left_normal);
                        _rightText.SetTextColor(ColorHelper.DarkPinkFontColor);
                        _rightImage.SetImageResource(Resource.Drawable.right_hand_right_selected);
                        _currentValue.SetTextColor(ColorHelper.DarkPinkFontColor);
                        break;
                    case Hand.Undefined:
                        _leftText.SetTextColor(ColorHelper.HandLeftTextColor);
                        _leftImage.SetImageResource(Resource.Drawable.left_hand_left_selected);
                        _rightText.SetTextColor(ColorHelper.DarkPinkFontColor);
                        _rightImage.SetImageResource(Resource.Drawable.right_hand_right_selected);
                        break;
                    default:
                        _leftText.SetTextColor(ColorHelper.GreyFontColor);
                        _leftImage.SetImageResource(Resource.Drawable.left_hand_left_normal);
                        _rightText.SetTextColor(ColorHelper.GreyFontColor);
                        _rightImage.SetImageResource(Resource.Drawable.right_hand_right_normal);
                        break;
                }
            }
        }

        /// <summary>
        /// Each assignment triggers PlayStartingSound, which plays only when the new value is true.
        /// </summary>
        public bool IsPlayStartSound
        {
            get { return _isPlayStartSound; }
            set
            {
                _isPlayStartSound = value;
                PlayStartingSound();
            }
        }

        public bool IsPlayStopSound
        {
            get { return _isPlayStopSound; }
            set
            {
                _isPlayStopSound = value;
                PlayStoppingSound();
            }
        }

        /// <summary>
        /// Each assignment triggers StopStartingSound, which stops the start cue only when the new
        /// value is true.
        /// </summary>
        public bool IsStopPlayStartSound
        {
            get { return _isStopPlaySound; }
            set
            {
                _isStopPlaySound = value;
                StopStartingSound();
            }
        }

        public bool IsStopPlayStopSound
        {
            get { return _isStopPlayStopSound; }
            set
            {
                _isStopPlayStopSound = value;
                StopStopingSound();
            }
        }

        /// <summary>
        /// All popup flags below follow one pattern. True builds and shows that popup's layout, and
        /// false clears the inherited IsPopupShowed, closing whatever popup is up.
        /// </summary>
        public bool IsPopupSendingEmailStatus
        {
            get { return _isPopupSendingEmailStatus; }
            set
            {
                _isPopupSendingEmailStatus = value;
                if (value)
                {
                    ShowPopupSendingEmailStatus();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupClearAllShown
        {
            get { return _isPopupClearAllShown; }
            set
            {
                _isPopupClearAllShown = value;
                if (value)
                {
                    ShowPopupClearAll();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupUploadConfirmShown
        {
            get { return _isPopupUploadConfirmShown; }
            set
            {
                _isPopupUploadConfirmShown = value;
                if (value)
                {
                    ShowPopupUploadConfirm();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }
        
        public bool IsPopupSendingEmailShown
        {
            get { return _isPopupSendingEmailShown; }
            set
            {
                _isPopupSendingEmailShown = value;
                if (value)
                {
                    ShowPopupSendingEmail();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupRerunTestShown
        {
            get { return _isPopupRerunTestShown; }
            set
            {
                _isPopupRerunTestShown = value;
                if (value)
                {
                    ShowPopupRerunTest();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupTsConnectionProblem
        {
            get { return _isPopupTsConnectionProblem; }
            set
            {
                _isPopupTsConnectionProblem = value;
                if (value)
                {
                    ShowPopupTsConnectionProblem();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupConfirmMessageTareButton
        {
            get { return _isPopupConfirmMessageTareButton; }
            set
            {
                _isPopupConfirmMessageTareButton = value;
                if (value)
                {
                    ShowPopupConfirmMessageTareButton();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupSuccessfullMessageTareButton
        {
            get { return _isPopupSuccessfullMessageTareButton; }
            set
            {
                _isPopupSuccessfullMessageTareButton = value;
                if (value)
                {
                    ShowPopupSuccessfullMessageTareButton();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupMaxDataReachedShown
        {
            get { return _isPopupMaxDataReachedShown; }
            set
            {
                _isPopupMaxDataReachedShown = value;
                if (value)
                {
                    ShowPopupMaxDataReached();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        public bool IsPopupException
        {
            get { return _isPopupException; }
            set
            {
                _isPopupException = value;
                if (value)
                {
                    ShowPopupException();
                }
                else
                {
                    IsPopupShowed = false;
                }
            }
        }

        /// <summary>
        /// Both the close button and the OK button reset the flag, and that reset closes the popup
        /// through the setter.
        /// </summary>
        private void ShowPopupMaxDataReached()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupDataReachedLimit);
            IsPopupShowed = true;

            popupView.FindViewById(Resource.Id.popupCloseBtn).Click += delegate
            {
                IsPopupMaxDataReachedShown = false;
            };

            popupView.FindViewById(Resource.Id.okBtn).Click += delegate
            {
                IsPopupMaxDataReachedShown = false;
            };
        }

        /// <summary>
        /// Bound to the view model's IsAvailableForTestAvg flag.
        /// </summary>
        public bool IsFinishAllTest
        {
            get { return _isFinishAllTest; }
            set
            {
                _isFinishAllTest = value;
                // Lets the averages tab accept clicks only while the flag is true.
                FindViewById<Button>(Resource.Id.avgBtn).Clickable = value;
            }
        }

        /// <summary>
        /// Only true acts. It shows the test graph and restyles the two tab buttons; false is just
        /// stored.
        /// </summary>
        public bool IsTestsPres
        {
            get { return _isTestsPres; }

            set
            {
                var tests = FindViewById<Button>(Resource.Id.testBtn);
                var avg = FindViewById<Button>(Resource.Id.avgBtn);
                _isTestsPres = value;
                if (value == true)
                {
                    _avgLineGraph.Visibility = ViewStates.Invisible;
                    _testLineGraph.Visibility = ViewStates.Visible;
                    // The tab being shown gets nav_item_bg_color with white text, and the other
                    // tab gets nav_item_bg_color_active with grey text.
                    tests.SetBackgroundResource(Resource.Drawable.nav_item_bg_color);
                    avg.SetBackgroundResource(Resource.Drawable.nav_item_bg_color_active);
                    tests.SetTextColor(ColorHelper.WhiteFontColor);
                    avg.SetTextColor(ColorHelper.GreyFontColor);
                }
            }
        }

        /// <summary>
        /// This is the counterpart of IsTestsPres: true shows the averages graph and gives the
        /// averages tab the shown-tab styling.
        /// </summary>
        public bool IsAvgPres
        {
            get { return _isAvgPres; }
            set
            {
                var tests = FindViewById<Button>(Resource.Id.testBtn);
                var avg = FindViewById<Button>(Resource.Id.avgBtn);
                _isAvgPres = value;
                if (value == true)
                {
                    _avgLineGraph.Visibility = ViewStates.Visible;
                    _testLineGraph.Visibility = ViewStates.Invisible;
                    avg.SetBackgroundResource(Resource.Drawable.nav_item_bg_color);
                    tests.SetBackgroundResource(Resource.Drawable.nav_item_bg_color_active);
                    avg.SetTextColor(ColorHelper.WhiteFontColor);
                    tests.SetTextColor(ColorHelper.GreyFontColor);
                }
            }
        }
        /// <summary>
        /// When true, builds a new export folder and fills it. Both exports land in that folder,
        /// and the path stays in the field for a later delete.
        /// </summary>
        public bool IsUpload
        {
            get { return _isUpload; }
            set
            {
                _isUpload = value;
                if (value == true)
                {
                    DateTime now = new System.DateTime(System.DateTime.Now.Ticks, DateTimeKind.Local);
                    // The folder name is day, month, two-digit year, then a space and hour, minute
                    // and second, all separated by underscores. Exports started within the same
                    // second therefore share one folder.
                    string timeStamp = now.ToString("dd_MM_yy HH_mm_ss");
                    path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), timeStamp);
                    // The view model learns the path before the folder exists or any file is
                    // written.
                    FilePathChangeCommand?.Execute(path);

                    var root = new Java.IO.File(path);
                    // The folder is created before the writers open files inside it, because
                    // FileStream with FileMode.Create does not create missing directories.
                    if (!root.Exists()) root.Mkdirs();
                    // CSV is written first, then the PDF; both use FileName as the base name.
                    exportCsv(path);
                    exportPDF(path);
                }
            }
        }
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public IDataModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; }
        }
        public string CurrentTimestamp
        {
            set { _timestamp = value; }
            get { return _timestamp; }
        }
        /// <summary>
        /// When true, empties and removes the folder stored in path by the last upload.
        /// </summary>
        public bool IsDeleteFolder
        {
            get { return _isDeleteFolder; }
            set
            {
                _isDeleteFolder = value;
                if (value == true)
                {
                    Java.IO.File file = new Java.IO.File(path);
                    if (file.Exists())
                    {
                        // GetFiles lists only the files directly inside the folder, so each one is
                        // deleted before the folder itself.
                        string[] filenames = System.IO.Directory.GetFiles(path); // Getting Filenames

                        foreach (string filename in filenames)
                        {
                            System.IO.File.Delete(filename);
                        }
                        // java.io.File.delete removes a directory only when it is empty, which is
                        // why the files are cleared first.
                        file.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the bound data model to FileName plus ".csv" inside the given folder, using the
        /// shared CSV helper.
        /// </summary>
        public void exportCsv(string path)
        {
            CsvFileGenerateHelper.ExportDataToCsvFile(path + "/" + FileName + ".csv", DataModel);
        }

        /// <summary>
        /// Builds a two-page A4 report. The first page holds a title, a details table and a
        /// snapshot of the test graphs, and the second page holds a snapshot of the averages graph.
        /// </summary>
        public void exportPDF(string path)
        {
            // These are the bounds in points that each graph snapshot is scaled to fit, keeping
            // its aspect ratio.
            const float twoColWidth = 450f;
            const float maxImageSize = 575f;

            // Creates or overwrites FileName plus ".pdf" in the upload folder. The stream stays
            // open until after the document and writer are closed at the end.
            FileStream fs = new FileStream(path + "/" + FileName + ".pdf", FileMode.Create);

            // Margins are left 10, right 10, top 20 and bottom 20 points.
            Document document = new Document(PageSize.A4, 10f, 10f, 20f, 20f);

            // Write the document PDF
            PdfWriter writer = PdfWriter.GetInstance(document, fs);

            // Content can only be added after Open, and the writer has to be attached before this
            // call.
            document.Open();

            // Font for text column
            Font titleFont = FontFactory.GetFont("Times-Roman", 20, Font.BOLD);
            Font subtitleFont = FontFactory.GetFont("Times-Roman", 15, Font.BOLD);
            Font mediaFont = FontFactory.GetFont("Times-Roman", 10);

            PdfPTable titleTable = new PdfPTable(1);

            // One empty borderless cell, 20 points high, is reused as a spacer throughout. Its
            // alignment and border are changed again before some later uses.
            PdfPCell lineCell = new PdfPCell(new Phrase(""));
            lineCell.Border = PdfPCell.NO_BORDER;
            lineCell.FixedHeight = 20f;

            // Create a Test Result title
            PdfPCell titleCell = new PdfPCell(new Phrase(Localizer.GetText("TestResult"), titleFont));
            titleCell.Padding = 0;
            titleCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            titleCell.Border = PdfPCell.NO_BORDER;
            titleTable.AddCell(titleCell);
            titleTable.AddCell(lineCell);

            // Add title to document
            document.Add(titleTable);

            // A two-column table. Cells fill left to right, so each pair below forms one row: a
            // heading with a spacer, Ralvolor ID with sequence, timestamp with start hand, and
            // patient number with round duration.
            PdfPTable test = new PdfPTable(2);

            PdfPCell detailsCell = new PdfPCell(new Phrase(Localizer.GetText("TestDetails"), subtitleFont));
            detailsCell.VerticalAlignment = Element.ALIGN_LEFT;
            detailsCell.Border = PdfPCell.NO_BORDER;
            detailsCell.PaddingBottom = 5;
            test.AddCell(detailsCell);
            lineCell.VerticalAlignment = Element.ALIGN_RIGHT;
            test.AddCell(lineCell);

            PdfPCell ralvolorNumberCell = new PdfPCell(new Phrase(Localizer.GetText("RalvolorName") + ": " + RalvolorID, mediaFont));
            ralvolorNumberCell.VerticalAlignment = Element.ALIGN_LEFT;
            ralvolorNumberCell.Border = PdfPCell.NO_BORDER;
            ralvolorNumberCell.PaddingLeft = 8;
            test.AddCell(ralvolorNumberCell);
            PdfPCell sequenceOfTestCell = new PdfPCell(new Phrase(Localizer.GetText("SequenceOfTest") + ": " + ChooseSequenceTest, mediaFont));
            sequenceOfTestCell.VerticalAlignment = Element.ALIGN_RIGHT;
            sequenceOfTestCell.Border = PdfPCell.NO_BORDER;
            test.AddCell(sequenceOfTestCell);

            PdfPCell timestampCell = new PdfPCell(new Phrase(Localizer.GetText("Timestamp") + ": " + CurrentTimestamp, mediaFont));
            timestampCell.VerticalAlignment = Element.ALIGN_LEFT;
            timestampCell.Border = PdfPCell.NO_BORDER;
            timestampCell.PaddingLeft = 8;
            test.AddCell(timestampCell);
            // Only Hand.Right prints "Right"; any other value, Undefined included, prints "Left".
            // Unlike the labels, these words are not localised.
            PdfPCell startHandCell = new PdfPCell(new Phrase(Localizer.GetText("StartHand") + ": " + (DataModel.TestParamater.DominantHand == Hand.Right ? "Right" : "Left"), mediaFont));
            startHandCell.VerticalAlignment = Element.ALIGN_RIGHT;
            startHandCell.Border = PdfPCell.NO_BORDER;
            test.AddCell(startHandCell);

            PdfPCell patientNumberCell = new PdfPCell(new Phrase(Localizer.GetText("PatientNumber") + ": " + PatientNumber, mediaFont));
            patientNumberCell.VerticalAlignment = Element.ALIGN_LEFT;
            patientNumberCell.PaddingLeft = 8;
            patientNumberCell.Border = PdfPCell.NO_BORDER;
            test.AddCell(patientNumberCell);
            // The duration is printed exactly as stored in the test parameters, with no unit
            // added.
            PdfPCell roundDurationCell = new PdfPCell(new Phrase(Localizer.GetText("RoundDuration") + ": " + DataModel.TestParamater.DurationTime, mediaFont));
            roundDurationCell.VerticalAlignment = Element.ALIGN_RIGHT;
            roundDurationCell.Border = PdfPCell.NO_BORDER;
            test.AddCell(roundDurationCell);

            test.AddCell(lineCell);
            document.Add(test);

            // A single-column table with a spacer, the "Tests" heading, another spacer and then
            // the test graph snapshot.
            PdfPTable profileTable = new PdfPTable(1);

            profileTable.AddCell(lineCell);

            PdfPCell testingProfileCell = new PdfPCell(new Phrase(Localizer.GetText("Tests"), subtitleFont));
            testingProfileCell.Padding = 0;
            testingProfileCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            testingProfileCell.Border = PdfPCell.NO_BORDER;
            profileTable.AddCell(testingProfileCell);
            lineCell.VerticalAlignment = Element.ALIGN_LEFT;
            lineCell.Border = PdfPCell.NO_BORDER;
            profileTable.AddCell(lineCell);

            // True captures the test graph area; the call also switches the visible graph and the
            // tab styling before restoring them.
            var data = CaptureScrollContent(true);

            var row = new MemoryStream();
            // PNG is lossless, so Android ignores the quality value of 0. The bytes are then
            // handed to iText as an image.
            data.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, row);
            iTextSharp.text.Image image1 = iTextSharp.text.Image.GetInstance(row.ToArray());

            // Scales to fit within 450 by 575 points. For example, an 1800 by 600 pixel capture
            // becomes 450 by 150 points, limited by the width.
            image1.ScaleToFit(twoColWidth, maxImageSize);

            image1.SetAbsolutePosition(100, 100);
            image1.SpacingBefore = 10;
            image1.SpacingAfter = 1;

            image1.Alignment = Element.ALIGN_CENTER;

            PdfPCell imageCell = new PdfPCell(image1);
            imageCell.Padding = 0;
            imageCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            imageCell.Border = PdfPCell.NO_BORDER;
            profileTable.AddCell(imageCell);

            document.Add(profileTable);

            // Start a new page
            document.NewPage();

            // Second-page table: the "Averages" heading, a spacer and the averages snapshot.
            PdfPTable summaryTable = new PdfPTable(1);

            PdfPCell summaryTestingCell = new PdfPCell(new Phrase(Localizer.GetText("Averages"), subtitleFont));
            summaryTestingCell.Padding = 0;
            summaryTestingCell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            summaryTestingCell.Border = PdfPCell.NO_BORDER;
            summaryTable.AddCell(summaryTestingCell);
            lineCell.VerticalAlignment = Element.ALIGN_LEFT;
            lineCell.Border = PdfPCell.NO_BORDER;
            summaryTable.AddCell(lineCell);

            // False captures the averages graph; CaptureScrollContent switches the screen back to
            // the test graph afterwards.
            var avgData = CaptureScrollContent(false);

            var avgRow = new MemoryStream();
            avgData.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, avgRow);
            iTextSharp.text.Image image2 = iTextSharp.text.Image.GetInstance(avgRow.ToArray());

            image2.ScaleToFit(twoColWidth, maxImageSize);
            image2.SetAbsolutePosition(100, 100);
            image2.Alignment = Element.ALIGN_CENTER;

            PdfPCell imageCell2 = new PdfPCell(image2);
            imageCell2.Padding = 0;
            imageCell2.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            imageCell2.Border = PdfPCell.NO_BORDER;
            summaryTable.AddCell(imageCell2);

            document.Add(summaryTable);

            // Close document and writer
            document.Close();
            // The document is closed first so the writer can finish the file, and then the writer
            // and the stream are closed in turn.
            writer.Close();
            fs.Close();
        }

        /// <summary>
        /// Scales the bitmap uniformly so its longer side equals maxImageSize, then copies it onto
        /// a slightly larger grey canvas.
        /// </summary>
        private Android.Graphics.Bitmap ScaleImage(Android.Graphics.Bitmap realImage, float maxImageSize, bool filter)
        {
            // The smaller ratio wins, so the result fits inside a square of maxImageSize. For
            // example, 1000 by 500 with a max of 200 gives ratio 0.2 and 200 by 100.
            float ratio = Math.Min(maxImageSize / realImage.Width, maxImageSize / realImage.Height);
            int width = (int)Math.Round(ratio * realImage.Width);
            int height = (int)Math.Round(ratio * realImage.Height);

            Android.Graphics.Bitmap newBitmap = Android.Graphics.Bitmap.CreateScaledBitmap(realImage, width, height,
           filter);

            int padding = 5;

            // The canvas is only padding pixels larger in each direction, and the bitmap is drawn
            // at (padding, padding). The grey shows as a 5-pixel strip along the top and left
            // edges only, so 200 by 100 becomes 205 by 105.
            Android.Graphics.Bitmap newBitmapWithBorder = Android.Graphics.Bitmap.CreateBitmap(newBitmap.Width + padding, newBitmap.Height + padding, newBitmap.GetConfig());
            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(newBitmapWithBorder);
            canvas.DrawColor(ColorHelper.LightGreyFontColor);
            canvas.DrawBitmap(newBitmap, padding, padding, null);
            return newBitmapWithBorder;
        }

        /// <summary>
        /// Applies the same uniform scaling as ScaleImage, without a border. The int size is cast
        /// to float so the ratio is not truncated by integer division.
        /// </summary>
        private Android.Graphics.Bitmap ScaleImageNotBorder(Android.Graphics.Bitmap realImage, int maxImageSize,
            bool filter)
        {
            float ratio = Math.Min((float)maxImageSize / realImage.Width, (float)maxImageSize / realImage.Height);
            int width = (int)Math.Round(ratio * realImage.Width);
            int height = (int)Math.Round(ratio * realImage.Height);

            Android.Graphics.Bitmap newBitmap = Android.Graphics.Bitmap.CreateScaledBitmap(realImage, width, height,
           filter);

            return newBitmap;
        }

        /// <summary>
        /// Draws the original scaled to the target width and centred vertically, on a new
        /// transparent ARGB canvas of the requested size.
        /// </summary>
        private Android.Graphics.Bitmap ResizeBitmap(Android.Graphics.Bitmap originalImage, int widthToScale, int heightToScale)
        {
            Android.Graphics.Bitmap scaledBitmap = Android.Graphics.Bitmap.CreateBitmap(widthToScale, heightToScale, Android.Graphics.Bitmap.Config.Argb8888);

            // Calculate the max changes to position and size
            float ratioX = (float)widthToScale / originalImage.Width;
            float middleX = 0;
            // Vertical offset that centres the scaled height. For example, 400 by 100 into 800 by
            // 400 gives ratioX 2, a scaled height of 200 and an offset of (400 − 200) / 2 = 100.
            float middleY = (heightToScale - originalImage.Height * ratioX) / 2;

            Android.Graphics.Matrix scaleMatrix = new Android.Graphics.Matrix();
            scaleMatrix.PostTranslate(middleX, middleY);
            // PreScale is applied before the translation already in the matrix, so points are
            // scaled first and then shifted down by middleY.
            scaleMatrix.PreScale(ratioX, ratioX);


            Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(scaledBitmap);
            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.FilterBitmap = true;
            canvas.DrawBitmap(originalImage, scaleMatrix, paint);

            return scaledBitmap;
        }

        /// <summary>
        /// Snapshots a view through its drawing cache and returns an independent copy.
        /// </summary>
        public static Android.Graphics.Bitmap GetBitmap(View v)
        {
            v.DrawingCacheEnabled = true;
            // The cache bitmap is copied so the result stays valid after the cache is disabled on
            // the next line.
            Android.Graphics.Bitmap data = Android.Graphics.Bitmap.CreateBitmap(v.GetDrawingCache(true));
            v.DrawingCacheEnabled = false;
            return data;
        }

        /// <summary>
        /// Captures the horizontalScroll layout while the requested graph is visible. Afterwards it
        /// always puts the screen back on the test graph with the test tab styled as shown.
        /// </summary>
        private Android.Graphics.Bitmap CaptureScrollContent(Boolean isTestSelected)
        {
            try
            {
                // IsAvgPres is set to false before IsTestsPres is set to true. Only the setter
                // that receives true restyles anything, so the tests tab ends up styled.
                if (isTestSelected)
                {
                    _avgLineGraph.Visibility = ViewStates.Invisible;
                    _testLineGraph.Visibility = ViewStates.Visible;

                    _avgLineGraph.IsRunAvgStart = false;
                    IsAvgPres = false;
                    IsTestsPres = true;

                    _scrollLinear = FindViewById<LinearLayout>(Resource.Id.horizontalScroll);
                    _scrollImage = GetBitmap(_scrollLinear);
                }
                else
                {
                    _avgLineGraph.Visibility = ViewStates.Visible;
                    _testLineGraph.Visibility = ViewStates.Invisible;

                    _avgLineGraph.IsRunAvgStart = true;
                    IsAvgPres = true;
                    IsTestsPres = false;

                    _scrollLinear = FindViewById<LinearLayout>(Resource.Id.horizontalScroll);
                    _scrollImage = GetBitmap(_scrollLinear);
                }

                // This restore runs for both branches, so after any capture the user sees the test
                // graph again.
                _avgLineGraph.Visibility = ViewStates.Invisible;
                _testLineGraph.Visibility = ViewStates.Visible;
                _avgLineGraph.IsRunAvgStart = false;
                IsAvgPres = false;
                IsTestsPres = true;

                return _scrollImage;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the upload confirmation popup; the button with the clearAll id resets the flag and
        /// closes it.
        /// </summary>
        private void ShowPopupUploadConfirm()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupUploadConfirm);
            IsPopupShowed = true;

            popupView.FindViewById(Resource.Id.clearAll);

            popupView.FindViewById(Resource.Id.clearAll).Click += delegate
            {
                IsPopupUploadConfirmShown = false;
            };
        }

        /// <summary>
        /// The exit button asks the same clear-all question as the back key does when no popup is
        /// open.
        /// </summary>
        private void OnExitButtonClick(object sender, EventArgs e)
        {
            ShowPopupClearAll();
        }

        /// <summary>
        /// Opens the clear-all popup. Its clearAll button resets the bound flag, and that reset
        /// closes the popup through the setter.
        /// </summary>
        private void ShowPopupClearAll()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupClearAll);
            IsPopupShowed = true;
            popupView.FindViewById(Resource.Id.clearAll).Click += delegate
            {
                IsPopupClearAllShown = false;

            };

        }

        /// <summary>
        /// Shows the rerun notice with no button wired here, so only the view model clearing the
        /// flag, or the back key, closes it.
        /// </summary>
        private void ShowPopupRerunTest()
        {

            var popupView = SetPopupLayout(Resource.Layout.PopupNeedRerunTest);
            IsPopupShowed = true;
        }

        /// <summary>
        /// Shows the sending-mail popup with no button. It is on the back-key blocking list, so
        /// only the view model clearing the flag closes it.
        /// </summary>
        private void ShowPopupSendingEmail()
        {

            var popupView = SetPopupLayout(Resource.Layout.PopupSendingEmail);
            IsPopupShowed = true;
        }

        /// <summary>
        /// This popup has no button either and also blocks the back key, so it stays until its flag
        /// is cleared.
        /// </summary>
        private void ShowPopupTsConnectionProblem()
        {

            var popupView = SetPopupLayout(Resource.Layout.PopupTsConnectionProblem);
            IsPopupShowed = true;
        }

        /// <summary>
        /// Opens the tare confirmation popup; the button with the clearAll id resets the flag,
        /// which closes it.
        /// </summary>
        private void ShowPopupConfirmMessageTareButton()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupConfirmMessageTareButton);
            IsPopupShowed = true;
            popupView.FindViewById(Resource.Id.clearAll).Click += delegate
            {
                IsPopupConfirmMessageTareButton = false;
            };
        }

        /// <summary>
        /// Shows the mail result popup. One view, popoupExportSuccess, acts as both the status
        /// graphic and the button that dismisses it.
        /// </summary>
        private void ShowPopupSendingEmailStatus()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupSendingMailStatus);
            var image = popupView.FindViewById(Resource.Id.popoupExportSuccess);
            // The background depends on IsSendMailSuccessfully as it is when the popup opens:
            // nav_item_bg_color on success, modal_popup_alert otherwise.
            image.SetBackgroundResource(IsSendMailSuccessfully ? Resource.Drawable.nav_item_bg_color : Resource.Drawable.modal_popup_alert);
            IsPopupShowed = true;
            var ok = popupView.FindViewById(Resource.Id.popoupExportSuccess);
            ok.Click += delegate
            {
                IsPopupSendingEmailStatus = false;
            };
        }

        /// <summary>
        /// Opens the tare success popup; clicking popoupExportSuccess clears the flag and closes
        /// it.
        /// </summary>
        private void ShowPopupSuccessfullMessageTareButton()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupSuccessfullMessageTareButton);
            var okBtn = popupView.FindViewById(Resource.Id.popoupExportSuccess);
            IsPopupShowed = true;

            popupView.FindViewById(Resource.Id.popoupExportSuccess).Click += delegate
            {
                IsPopupSuccessfullMessageTareButton = false;
            };
        }

        /// <summary>
        /// Shows the exception popup. Dismissing it both closes the popup and notifies the view
        /// model.
        /// </summary>
        private void ShowPopupException()
        {
            var popupView = SetPopupLayout(Resource.Layout.PopupException);
            IsPopupShowed = true;
            popupView.FindViewById(Resource.Id.popoupExportSuccess).Click += delegate
            {
                IsPopupException = false;
                // The popup is closed first, through the flag setter, and only then is the command
                // executed.
                ExceptionAppearCommand?.Execute(null);
            };
        }
    }
}
