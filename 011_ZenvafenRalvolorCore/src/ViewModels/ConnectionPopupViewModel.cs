/*
 * Shared base for screens that show a top bar with the connected device's name and battery, plus
 * Bluetooth, Wi-Fi and reconnect popups. The constructor stores the services, builds the back
 * command, hides the battery and subscribes to the data model's connect and disconnect events; if
 * a device is already connected, it fills the bar at once. Connect and battery events push the
 * name, percentage, icon path and colour into bindable properties, while disconnect hides the
 * battery. The back command removes every handler this class added before closing, so subclasses
 * that override it must call the base.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Enum;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public abstract class ConnectionPopupViewModel : BaseViewModel
    {
        private string _connectingX;
        private string _disconnectingMessage;
        private bool _isPopupNoWifiShown;
        private bool _isPopupNoBluetoothShown;
        private bool _isPopupReconnectShown;
        private bool _isBatteryShown;

        private string _name;
        private string _batteryLevelPath;
        private string _batteryPercent;
        private BatteryColor _batteryColor;

        private MvxCommand _backCommand;


        /// <summary>
        /// Set once in the constructor; subclasses can read these but cannot replace them.
        /// </summary>
        protected IDataModel DataModel { get; private set; }
        protected IResourceHelper ResourceHelper { get; private set; }
        protected IConnectionService ConnectionService { get; private set; }

        #region Constructor
        /// <summary>
        /// The battery is hidden first, so the bar stays empty unless DisplayConnectedFirm finds a
        /// device already connected; later connections arrive through the handlers attached just
        /// before it.
        /// </summary>
        protected ConnectionPopupViewModel(IDataModel dataModel, IConnectionService connectionService, IResourceHelper resourceHelper)
        {
            DataModel = dataModel;
            ConnectionService = connectionService;
            ResourceHelper = resourceHelper;

            InitCommandMethods();
            IsBatteryShown = false;

            DataModel.DeviceConnected += OnDeviceConnected;
            DataModel.DeviceDisconnected += OnDeviceDisconnected;
            DisplayConnectedFirm();
        }
        #endregion

        /// <summary>
        /// Passing true skips the Bluetooth check; the default false runs it and may show the
        /// no-Bluetooth popup.
        /// </summary>
        public void Init(bool iStartApp = false)
        {
            if (iStartApp == false)
                CheckBluetoothStatus();
        }

        protected void CheckBluetoothStatus()
        {
            // Runs through ExecutionHelper with an offset of 100. Any status other than Enabled
            // shows the popup, not only a disabled adapter, and an Enabled status hides it again.
            ExecutionHelper.ExecuteWithOffset(() => { IsPopupNoBluetoothShown = ConnectionService.BluetoothStatus != BluetoothAdapterStatus.Enabled; }, 100);              
        }

        private void DisplayConnectedFirm()
        {
            // ConnectedRalvolor is read only when the service reports a live device, and from then
            // on its battery events refresh the icon.
            if (ConnectionService.HasDeviceConnected)
            {
                UpdateFirmDataToView(DataModel.ConnectedRalvolor);
                DataModel.ConnectedRalvolor.BatteryChanged += OnBatteryChanged;
            }
        }

        private void OnBatteryChanged(object sender, EventArgs e)
        {
            UpdateBatteryIconToView(DataModel.ConnectedRalvolor);
        }

        /// <summary>
        /// Virtual so subclasses can add steps; overrides should call the base so the bar and the
        /// battery subscription stay current.
        /// </summary>
        protected virtual void OnDeviceConnected(object sender, EventArgs e)
        {
            UpdateFirmDataToView(DataModel.ConnectedRalvolor);
            DataModel.ConnectedRalvolor.BatteryChanged += OnBatteryChanged;

            // A new connection closes the reconnect popup if it was open.
            if (IsPopupReconnectShown)
                IsPopupReconnectShown = false;
        }

        private void UpdateFirmDataToView(IRalvolor device)
        {
            IsBatteryShown = true;

            UpdateFirmNameToView(device);
            UpdateBatteryIconToView(device);
        }

        private void UpdateFirmNameToView(IRalvolor device)
        {
            Name = device.Name;
        }

        private void UpdateBatteryIconToView(IRalvolor device)
        {
            var batteryLevel = (int) Math.Round(device.Battery);
            BatteryPercent = batteryLevel + "%";

            // Level 19 keeps its own icon, and every other level is rounded down to a multiple of
            // ten. For example, 57.6 rounds to 58, shows "58%" and uses icon key "50" in white; 19
            // uses key "19" in red; 15 uses key "10" in red.
            if (batteryLevel != 19)
                batteryLevel -= (batteryLevel % 10);

            BatteryLevelPath = ResourceHelper.BatteryIconPath(batteryLevel.ToString());        

            // The colour uses the adjusted level, so 20 and above are white and 19 or below are
            // red.
            BatteryColor = batteryLevel > 19 ? BatteryColor.White : BatteryColor.Red;
        }

        protected virtual void OnDeviceDisconnected(object sender, EventArgs e)
        {
            IsBatteryShown = false;

            // ConnectedRalvolor is checked for null before its battery handler is removed.
            if (DataModel.ConnectedRalvolor != null)
                DataModel.ConnectedRalvolor.BatteryChanged -= OnBatteryChanged;
        }

        #region Getter texts
        /// <summary>
        /// Popup messages pass through StringHelper.FormatWithNewLine; the button labels below are
        /// upper-cased instead.
        /// </summary>
        public string NoBluetooth
        {
            get { return StringHelper.FormatWithNewLine(Localizer.GetText("NoBluetooth")); }
        }

        public string NoWifi
        {
            get { return StringHelper.FormatWithNewLine(Localizer.GetText("NoWifi")); }
        }

        public string ConnectionProblem
        {
            get { return StringHelper.FormatWithNewLine(Localizer.GetText("ConnectionProblem")); }
        }

        public string Settings
        {
            get { return Localizer.GetText("Settings").ToUpper(); }
        }

        /// <summary>
        /// Uses the same text key as Connect but keeps the localized casing.
        /// </summary>
        public string ConnectHd
        {
            get { return Localizer.GetText("Connect"); }
        }

        public string Connect
        {
            get { return Localizer.GetText("Connect").ToUpper(); }
        }

        public string Ok
        {
            get { return Localizer.GetText("Ok").ToUpper(); }
        }

        public string Yes
        {
            get { return Localizer.GetText("Yes").ToUpper(); }
        }

        public string No
        {
            get { return Localizer.GetText("No").ToUpper(); }
        }

        public string Cancel
        {
            get { return Localizer.GetText("Cancel").ToUpper(); }
        }

        public string TareButtonText
        {
            get { return Localizer.GetText("Tare").ToUpper(); }
        }

        public string Reconnect
        {
            get { return Localizer.GetText("Reconnect").ToUpper(); }
        }

        public string RerunTest
        {
            get { return Localizer.GetText("ConfirmRerunTest").ToUpper(); }
        }
        #endregion

        public string ConnectingX
        {
            get { return _connectingX; }
            // SetProperty raises PropertyChanged only when the stored value actually changes.
            set { SetProperty(ref _connectingX, value); }
        }

        public string DisconnectingMessage
        {
            get { return _disconnectingMessage; }
            set { SetProperty(ref _disconnectingMessage, value); }
        }

        /// <summary>
        /// Unlike the SetProperty-backed properties, the popup flags raise PropertyChanged on every
        /// set, even when the value is unchanged.
        /// </summary>
        public bool IsPopupNoWifiShown
        {
            get { return _isPopupNoWifiShown; }
            set
            {
                _isPopupNoWifiShown = value;
                RaisePropertyChanged(() => IsPopupNoWifiShown);
            }
        }

        public bool IsPopupNoBluetoothShown
        {
            get { return _isPopupNoBluetoothShown; }
            set
            {
                _isPopupNoBluetoothShown = value;
                RaisePropertyChanged(() => IsPopupNoBluetoothShown);
            }
        }

        public bool IsPopupReconnectShown
        {
            get { return _isPopupReconnectShown; }
            set
            {
                _isPopupReconnectShown = value;
                RaisePropertyChanged(() => IsPopupReconnectShown);
            }
        }

        #region Properties for top bar
        public bool IsBatteryShown
        {
            get { return _isBatteryShown; }
            set { SetProperty(ref _isBatteryShown, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string BatteryLevelPath
        {
            get { return _batteryLevelPath; }
            set { SetProperty(ref _batteryLevelPath, value); }
        }

        public string BatteryPercent
        {
            get { return _batteryPercent; }
            set { SetProperty(ref _batteryPercent, value); }
        }

        public BatteryColor BatteryColor
        {
            get { return _batteryColor; }
            set { SetProperty(ref _batteryColor, value); }
        }
        #endregion 

        private void InitCommandMethods()
        {
            _backCommand = new MvxCommand(OnBackCommand);
        }

        #region Binding Commands
        public ICommand BackCommand
        {
            get { return _backCommand; }
        }
        #endregion 

        #region Execute commands
        /// <summary>
        /// Removes the data model and battery handlers that the constructor and connect paths
        /// added, then closes. Overrides should finish by calling this, so a closed view model
        /// stops reacting to device events.
        /// </summary>
        protected virtual void OnBackCommand()
        {
            DataModel.DeviceConnected -= OnDeviceConnected;
            DataModel.DeviceDisconnected -= OnDeviceDisconnected;
            if (DataModel.ConnectedRalvolor != null)
                DataModel.ConnectedRalvolor.BatteryChanged -= OnBatteryChanged;

            Close(this);
        }
        #endregion 
    }
}
