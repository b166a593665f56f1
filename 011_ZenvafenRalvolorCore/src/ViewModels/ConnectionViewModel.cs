/*
 * Screen that lists the devices found by the data model, with continue and disconnect actions. The
 * base constructor runs first and wires the top bar. This constructor then adds its own commands,
 * follows FihmsChanged and builds one RalvolorItemViewModel per device, rebuilding the whole list
 * each time the set changes. Items report back by setting this view model's popup flags and
 * IsLoadedConnection. Start scans only when no device is connected, and both back and continue
 * detach FihmsChanged before the base removes its own handlers and closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Zenvafen.Ralvolor.Bluetooth.Models;
using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core.ViewModels
{
    public class ConnectionViewModel : ConnectionPopupViewModel
    {
        /// <summary>
        /// Static, so every instance shares it and code can read it without an instance; it is set
        /// to true when the user confirms a disconnect.
        /// </summary>
        public static bool IsDisconnectByPress;

        /// <summary>
        /// Starts as true; each RalvolorItemViewModel created sets it to false, so it stays true only
        /// while the list is empty.
        /// </summary>
        private bool _isLoadedConnection = true;

        private ObservableCollection<RalvolorItemViewModel> _ralvolorItemViewModels;

        private bool _isPopupDisconnectQuestion;
        private bool _isPopupDeviceConnectedWarning;
        private bool _isPopupDisconnectShow;
        
        private MvxCommand _continueCommand;
        private MvxCommand _disconnectRalvolorCommand;


        #region Constructor

        public ConnectionViewModel(IDataModel dataModel, IConnectionService connectionService, IResourceHelper resourceHelper)
            : base(dataModel, connectionService, resourceHelper)
        {
            // This private method is separate from the base class method of the same name, which
            // the base constructor has already called.
            InitCommandMethods();
            DataModel.FihmsChanged += OnFihmsChanged;
            _isLoadedConnection = true;

            DisplayRalvolorItems();
        }

        #endregion

        #region Methods override

        /// <summary>
        /// Scanning is skipped while a device is connected, so the list then shows only the data
        /// model's current devices.
        /// </summary>
        public override void Start()
        {
            base.Start();

            if (!ConnectionService.HasDeviceConnected)
                ConnectionService.ScanFirms();
        }

        /// <summary>
        /// Detaches this class's handler first; the base then removes the rest and closes.
        /// </summary>
        protected override void OnBackCommand()
        {
            DataModel.FihmsChanged -= OnFihmsChanged;
            base.OnBackCommand();
        }
        #endregion

        #region Methods

        private void DisplayRalvolorItems()
        {
            // A live connected device is added to the data model's list if it is missing, so it
            // also appears among the items.
            if (DataModel.ConnectedRalvolor != null && DataModel.ConnectedRalvolor.Status == RalvolorStatus.Connected)
            {
                var isAvailable = DataModel.Fihms.Any(m => m.Id == DataModel.ConnectedRalvolor.Id);

                if (!isAvailable)
                    DataModel.AddFoundRalvolor(DataModel.ConnectedRalvolor);
            }

            // Select is lazy. The ObservableCollection constructor enumerates it and creates each
            // item, and each item clears IsLoadedConnection as it is created. The collection is
            // replaced rather than edited, so the bound list resets on every rebuild.
            var ralvolorItems = DataModel.Fihms.Select(ele => new RalvolorItemViewModel(ele, ConnectionService, this));
            RalvolorItemViewModels = new ObservableCollection<RalvolorItemViewModel>(ralvolorItems);
        }

        protected override void OnDeviceDisconnected(object sender, EventArgs e)
        {                    
            // Marks the list as loading again and shows the no-Bluetooth popup if the adapter is
            // not enabled; the base then hides the battery.
            IsLoadedConnection = true;

            if (ConnectionService.BluetoothStatus != BluetoothAdapterStatus.Enabled)
                IsPopupNoBluetoothShown = true;
            
            base.OnDeviceDisconnected(sender, e);
        }

        private void OnFihmsChanged(object sender, EventArgs e)
        {
            DisplayRalvolorItems();
        }

        #endregion

        #region Getter texts

        public string Title
        {
            get { return Localizer.GetText("ConnectionMode"); }
        }

        public string AvailableRalvolorDevices
        {
            get { return Localizer.GetText("AvailableFIHMDEvices"); }
        }

        public string Continue
        {
            get { return Localizer.GetText("Continue").ToUpper(); }
        }

        public string Rescan
        {
            get { return Localizer.GetText("Rescan"); }
        }

        public string Test
        {
            get { return Localizer.GetText("Test"); }
        }

        public string ConnectQuestion
        {
            get { return Localizer.GetText("ConnectQuestion"); }
        }

        public string DisconnectQuestion
        {
            get { return Localizer.GetText("DisconnectQuestion"); }
        }

        public string DeviceConnectedWarning
        {
            get { return Localizer.GetText("DeviceConnectedWarning"); }
        }
        #endregion

        /// <summary>
        /// Raises a change on every set; item constructors set it to false.
        /// </summary>
        public bool IsLoadedConnection
        {
            get { return _isLoadedConnection; }
            set
            {
                _isLoadedConnection = value;
                RaisePropertyChanged(() => IsLoadedConnection);
            }
        }

        public ObservableCollection<RalvolorItemViewModel> RalvolorItemViewModels
        {
            get { return _ralvolorItemViewModels; }
            set { SetProperty(ref _ralvolorItemViewModels, value); }
        }

        /// <summary>
        /// Item clicks set this to true, and the disconnect command sets it back to false.
        /// </summary>
        public bool IsPopupDisconnectQuestion
        {
            get { return _isPopupDisconnectQuestion; }
            set
            {
                _isPopupDisconnectQuestion = value;
                RaisePropertyChanged(() => IsPopupDisconnectQuestion);
            }
        }

        /// <summary>
        /// Set to true when a row is tapped while a different device is already connected.
        /// </summary>
        public bool IsPopupDeviceConnectedWarning
        {
            get { return _isPopupDeviceConnectedWarning; }
            set
            {
                _isPopupDeviceConnectedWarning = value;
                RaisePropertyChanged(() => IsPopupDeviceConnectedWarning);
            }
        }

        public bool IsPopupDisconnectShow
        {
            get { return _isPopupDisconnectShow; }
            set
            {
                _isPopupDisconnectShow = value;
                RaisePropertyChanged(() => IsPopupDisconnectShow);
            }
        }

        #region Methods define commands
        private void InitCommandMethods()
        {
            _continueCommand = new MvxCommand(OnContinueCommand);
            _disconnectRalvolorCommand = new MvxCommand(OnDisconnectRalvolorCommand);
        }
        #endregion

        #region Binding Commands
        public ICommand ContinueCommand
        {
            get { return _continueCommand; }
        }
        public ICommand DisconnectRalvolorCommand
        {
            get { return _disconnectRalvolorCommand; }
        }
        #endregion

        #region Execute commands
        /// <summary>
        /// Opens the test parameter screen before this one closes.
        /// </summary>
        private void OnContinueCommand()
        {
            ShowViewModel<TestParameterViewModel>();
            Localizer.UpdateLoadingStatus(false);
            // Detaches the handlers as Back does, then closes.
            OnBackCommand();
        }

        /// <summary>
        /// Records that the disconnect came from the user, hides the question popup, then asks the
        /// service to disconnect.
        /// </summary>
        private void OnDisconnectRalvolorCommand()
        {
            IsDisconnectByPress = true;
            IsPopupDisconnectQuestion = false;
            ConnectionService.DisconnectFromRalvolor();
        }
        #endregion
    }
}
