/*
 * Row view model for one found device. It exposes the device's name and status text, follows its
 * StatusChanged event, and turns a tap either into a connect call or into a popup on the owning
 * ConnectionViewModel. Creating an item clears the parent's IsLoadedConnection. Taps are ignored
 * while a static flag, shared by all rows, says a device is connecting.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class RalvolorItemViewModel : BaseViewModel
    {

        #region Getter properties

        public string Name
        {
            get
            {
                // Only Name guards against a null device; the status members read it directly.
                if (_ralvolorDevice == null)
                    return string.Empty;
                return _ralvolorDevice.Name;
            }
        }

        /// <summary>
        /// Maps the device status to a localized label. Available and Disconnected share
        /// "Available", and any status not listed shows "OutOfRange".
        /// </summary>
        public string ConnectionStatus
        {
            get
            {
                switch (_ralvolorDevice.Status)
                {
                    case RalvolorStatus.Connected:
                        return Localizer.GetText("Connected");
                    case RalvolorStatus.Available:
                    case RalvolorStatus.Disconnected:
                        return Localizer.GetText("Available");
                    case RalvolorStatus.Connecting:
                        return Localizer.GetText("Connecting");
                    default:
                        return Localizer.GetText("OutOfRange");
                }
            }
        }

        public RalvolorStatus Status
        {
            get { return _ralvolorDevice.Status; }
        }

        #endregion

        #region Private member
        private readonly IRalvolor _ralvolorDevice;
        private readonly IConnectionService _connectionService;
        private readonly BaseViewModel _parent;

        private readonly MvxCommand _itemClickCommand;

        /// <summary>
        /// Static, so one flag covers every row: the most recent status change on any row decides
        /// whether taps are ignored.
        /// </summary>
        private static bool _isConnecting;
        #endregion

        #region Constructor
        /// <summary>
        /// The parent is typed as BaseViewModel; popup and loading flags are set only when it is a
        /// ConnectionViewModel.
        /// </summary>
        public RalvolorItemViewModel(IRalvolor ralvolorDevice, IConnectionService connectionService, BaseViewModel parent)
        {
            _ralvolorDevice = ralvolorDevice;
            _connectionService = connectionService;
            _parent = parent;

            _itemClickCommand = new MvxCommand(OnItemClickCommand);

            ralvolorDevice.StatusChanged += OnRalvolorDeviceStatusChanged;
            RaisePropertyChanged(() => ConnectionStatus);
            RaisePropertyChanged(() => Status);

            var connection = _parent as ConnectionViewModel;
            if (connection != null)
                connection.IsLoadedConnection = false;
        }
        #endregion


        #region Methods
        private void OnRalvolorDeviceStatusChanged(object sender, EventArgs e)
        {
            // The row that reports last sets the shared flag: true while its device is Connecting,
            // and false for any other status.
            _isConnecting = _ralvolorDevice.Status == RalvolorStatus.Connecting;
            RaisePropertyChanged(() => ConnectionStatus);
            RaisePropertyChanged(() => Status);
        }

        #endregion

        #region Getter/Setter

        public ICommand ItemClickCommand
        {
            get { return _itemClickCommand; }
        }

        /// <summary>
        /// Checks run in order. A pending connection ignores the tap, and a disabled adapter shows
        /// the no-Bluetooth popup. If a device is connected, tapping that same device asks to
        /// disconnect and tapping another shows a warning. Only with nothing connected does it
        /// connect, using the MAC address.
        /// </summary>
        private void OnItemClickCommand()
        {
            if (_isConnecting)
                return;

            // Only Disabled stops here; other statuses that are not Enabled go on to the
            // connection checks.
            if (_connectionService.BluetoothStatus == BluetoothAdapterStatus.Disabled)
            {
                var connection = _parent as ConnectionViewModel;
                if (connection != null)
                    connection.IsPopupNoBluetoothShown = true;
                return;
            }

            if (_connectionService.HasDeviceConnected)
            {
                if (_ralvolorDevice.Status == RalvolorStatus.Connected)
                {
                    var connection = _parent as ConnectionViewModel;
                    if (connection != null)
                        connection.IsPopupDisconnectQuestion = true;
                }
                else
                {
                    var connection = _parent as ConnectionViewModel;
                    if (connection != null)
                        connection.IsPopupDeviceConnectedWarning = true;
                }
                
            }
            else
            {
                _connectionService.ConnectToRalvolor(_ralvolorDevice.MacAddress);
            }
                
        }
        #endregion 

    }
}
