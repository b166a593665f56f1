/*
 * Declares the settings and hooks that a platform subclass of AppCore must supply: app version,
 * folders, language, device identity, tokens, CMP date and serial, Bluetooth and device-helper
 * factories. It also holds shared constants and the private state fields for session, Bluetooth,
 * device and sync handling. Its only logic is three read-only properties: one exposes the
 * cached-data flag and two forward state from the remote service repository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Functionality;
using galratro.domain;

namespace galratro.application
{
    public abstract partial class AppCore
    {
        #region APP info&setting data

        protected abstract string Version { get; }
        protected abstract string Build { get; } // version code
        protected abstract string DocumentFolder { get; }
        protected abstract string TempFolder { get; }
        protected abstract string Language { get; }
        protected abstract string Platform { get; }
        protected abstract string DeviceId { get; }
        protected abstract string DeviceToken { get; }

        /// <summary>
        /// Both accessors are abstract, so each platform subclass decides how the token is stored
        /// and persisted.
        /// </summary>
        protected abstract string Token
        {
            get;
            set;
        }

        public abstract DateTime CMPDateTime
        {
            get;
            set;
        }

        public abstract int CMPSerialsNumber
        {
            get;
        }

        public abstract void EnableBluetooth();

        public const string FIELD_USER_ACCOUNT = "Account";
        public const string FIELD_USER_PASSWORD = "Password";
        public const string FIELD_USER_DOMAIN = "Domain";
        /// <summary>
        /// Platform codes are strings, not numbers or enums, so they only match other values by
        /// string comparison.
        /// </summary>
        public const string PLATFORM_ANDROID = "0";
        public const string PLATFORM_IOS = "1";
        public const string CUSTOMER_SERVICE_TEL = "+15550100000";

        public const String TUTORIAL_DIARY = "Tutorial_Diary";
        public const String TUTORIAL_MEASUREVALUE_BLOODPRESSURE = "Tutorial_MeasureValue_BloodPressure";
        public const String TUTORIAL_MEASUREVALUE_BLOODSUGAR = "Tutorial_MeasureValue_BloodSugar";
        public const String TUTORIAL_HOME_CURRENTUSER = "Tutorial_Home_CurrentUser";
        public const String TUTORIAL_HOME_FAMILY = "Tutorial_Home_Family";

        //CMP Client Manager Platform
        public const string FENVELIA_NB_IOT_BINDDING_VIDEO_URL = "https://videos.example/device-binding-tutorial";

        public const string FENVELIA_NB_IOT_TOTURIAL_MEASURE_UPDATE_VIDEO_URL =
            "https://videos.example/measure-upload-tutorial";

        #endregion

        #region Full member

        public event EventHandler RemoteServiceNotAvailable;
        public event Action NetworkLosted;
        public event EventHandler<string> EnterBackgroundActivity;
        public event EventHandler ExitBackgroundActivity;
        private RemoteServiceRepository service;
        private LocalServiceRepository localService;
        public bool IsUsingCachedData
        {
            get { return _isUsingCachedData; }
        }
        public bool NetWorkState
        {
            // This forwards to the service field on every read, so that field must be assigned
            // first or the read throws a NullReferenceException.
            get { return service.NetWorkState; }
        }

        public bool IsDev01
        {
            // This reads a static member, so it gives the same answer for every AppCore instance.
            get { return RemoteServiceRepository.IsDev01; }
        }

        /// <summary>
        /// No setter exists, so only code inside AppCore can change this flag.
        /// </summary>
        private bool _isUsingCachedData;
        public const string CMP_DATE_TIME = "CMP_DATE_TIME";
        public const string CMP_SERIALS_NUMBER = "CMP_Serials_Number";
        private IList<BackgroundActivity> _backgroundActivities;

        private const string CMP_APP_ID = "YOUR_CMP_APP_ID";
        /// <summary>
        /// Format template with three slots: {0} message, {1} action, {2} stack trace. For example,
        /// "Timeout" and "Sync" give "== Exception ==\nMessage: Timeout\n Action: Sync\n
        /// StackTrace:\n" followed by the trace.
        /// </summary>
        private const string ERROR_MSG_LAYOUT = "== Exception ==\nMessage: {0}\n Action: {1}\n StackTrace:\n{2}\n";
        private const string CMP_PWD = "YOUR_CMP_PASSWORD";

        /// <summary>
        /// Subclasses derive the CMP token from the given string, so the derivation can differ per
        /// platform.
        /// </summary>
        protected abstract string
            CaculateCMPToken(string token);

        #region BT Data

        private bool _IsBTStartNotNotify;
        public bool IsBTConnnected;

        private IList<AppAccountRecord> _appAccounts;
        private CancellationTokenSource _cancellationProfileTokenSource;
        private Initial _initial;
        private bool _syncDataIsWork;
        private bool _syncDataState;
        /// <summary>
        /// This source is public, unlike the private _cancellationTokenSource, so code outside the
        /// class can cancel through it.
        /// </summary>
        public CancellationTokenSource _cancellationTokenSourceByOverview;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// A ReaderWriterLockSlim allows many concurrent readers or a single writer, never both at
        /// once.
        /// </summary>
        private ReaderWriterLockSlim _deviceListLock;

        private IDeviceHelper _blehelper;

        private List<Device> _availableDevices;
        private List<Device> _connectedDevices;
        private List<Device> _connectedRemoteDevices;
        private List<Device> _connectedLocalDevices;

        private Device _requestedDevice;
        private bool isPrepareDevice;
        private Timer timer;

        #endregion

        #region Notify Type

        /// <summary>
        /// These values are short lowercase keywords, so comparisons against them are
        /// case-sensitive.
        /// </summary>
        public const string CFG_NOTIFY_TASK = "mission";
        public const string CFG_NOTIFY_STEP = "step";
        public const string CFG_NOTIFY_FAMILY_MESSAGE = "relation";
        public const string CFG_NOTIFY_CASE_MANAGER_MESSAGE = "care";
        public const string CFG_NOTIFY_MEASUREVALUE = "warning";

        #endregion

        public const string CFG_LAST_SYNC_DATE = "LAST_SYNC";
        public const string BT_NOTIFY = "BT_NOTIFY";

        private const int PAGE_SIZE = 10;

        private String _PathToRedirect;

        /// <summary>
        /// Each factory lets the subclass return its own IDeviceHelper, so shared code works with
        /// any step-meter implementation.
        /// </summary>
        protected abstract IDeviceHelper
            newSoftwareStepMeterHelper();

        /// <summary>
        /// The Bluetooth helper is created the same way, keeping platform Bluetooth code out of
        /// this class.
        /// </summary>
        protected abstract IDeviceHelper newBTDeviceHelper();

        public abstract void initStep();

        #endregion
    }
}
