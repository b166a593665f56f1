using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.ViewModel
{
	public class ScanVehicleViewModel : TorlalorViewModel
	{
		#region Fields

		/// <summary>
		/// Static so the flag survives across instances and page visits; it is set when the app
		/// goes to the background and checked after each awaited step so a scan or connect that
		/// finishes late is abandoned.
		/// </summary>
		private static bool appSentToBackground;
		/// <summary>
		/// Static because it is set before navigating to adapter selection and read when this page
		/// appears again, so a connection starts automatically once an adapter has been chosen.
		/// </summary>
		private static bool connectIfDiagnosticAdapterSelected;
		private readonly IConnectionService connect;
		private readonly IModuleService moduleService;
		private readonly IProgressDialogService progress;
		private readonly IScanVehicleService scan;
		private readonly IXvdsClient xvdsClient;
		private readonly ILogService log;
		private readonly IChameleon chameleon;
		private readonly IUserPreferences prefs;
		private readonly IErrorDialogService errorDialog;
		private readonly IDispatchOnUIThread dispatcher;

		private RelayCommand connectToVehicleCommand;
		private RelayCommand selectAdapterCommand;
		private RelayCommand showSettingsCommand;

		/// <summary>
		/// Guards against starting a second scan while one is running, and tells OnViewDidAppear
		/// which progress text to show again when the page comes back into view.
		/// </summary>
		private SnapshotState snapshotState;

		#endregion

		public ScanVehicleViewModel(IConnectionService connect, IModuleService moduleService, IProgressDialogService progress, IScanVehicleService scan, IXvdsClient xvdsClient,
			ILogService log, IChameleon chameleon, IUserPreferences prefs, IErrorDialogService errorDialog, IDispatchOnUIThread dispatcher)
		{
			this.connect = connect;
			this.moduleService = moduleService;
			this.progress = progress;
			this.scan = scan;
			this.xvdsClient = xvdsClient;
			this.log = log;
			this.chameleon = chameleon;
			this.prefs = prefs;
			this.errorDialog = errorDialog;
			this.dispatcher = dispatcher;

			// These handlers are attached once in the constructor and never detached, which suits
			// the single shared instance SimpleIoc provides.
			this.connect.ConnectionTypeChanged += ConnectionService_ConnectionTypeChanged;
			this.connect.ProceedWithFailedModules += ConnectionService_ProceedWithFailedModules;
			xvdsClient.ConnectionStatusReceived += XvdsClient_ConnectionStatusReceived;
		}

		#region Properties

		/// <summary>
		/// Gets the ConnectToVehicle command.
		/// </summary>
		public RelayCommand ConnectToVehicleCommand
		{
			get
			{
				return connectToVehicleCommand ?? (connectToVehicleCommand = new RelayCommand(async () =>
				{
					// Taps are ignored while a scan or connection is already in progress.
					if (snapshotState == SnapshotState.None)
						await ConnectToVehicle();
				}));
			}
		}

		/// <summary>
		/// Gets the SelectAdapter command.
		/// </summary>
		public RelayCommand SelectAdapterCommand
		{
			get
			{
				return selectAdapterCommand ?? (selectAdapterCommand = new RelayCommand(() =>
				{
					// Navigating to the page already shown would push a duplicate of it.
					if (NavigationService.CurrentPageKey == ViewModelLocator.SelectAdapterModelPageKey)
						return;
					NavigationService.NavigateTo(ViewModelLocator.SelectAdapterModelPageKey);
				}));
			}
		}

		/// <summary>
		/// Gets the ShowSettings command.
		/// </summary>
		public RelayCommand ShowSettingsCommand
		{
			get
			{
				return showSettingsCommand ?? (showSettingsCommand = new RelayCommand(() =>
				{
					if (NavigationService.CurrentPageKey == ViewModelLocator.SettingsPageKey)
						return;
					NavigationService.NavigateTo(ViewModelLocator.SettingsPageKey);
				}));
			}
		}

		/// <summary>
		/// Gets the datalink adapter label text.
		/// </summary>
		public string DatalinkAdapterText
		{
			get
			{
				return Strings.ChangeDatalinkAdapter;
			}
		}

		/// <summary>
		/// Gets the datalink adapter label sub text.
		/// </summary>
		public string DatalinkAdapterSubText
		{
			get
			{
				// A null discovery string means no adapter has been chosen; an empty string is not
				// treated the same way and falls through to the formatted text.
				return prefs.Rp1210DiscoveryString == null ? Strings.NoDatalinkAdapterSelected :
													string.Format(Strings.SelectedDatalinkAdapter, prefs.Rp1210DeviceDescription);
			}
		}

		#endregion

		#region Life Cycle methods

		protected override void OnViewWillAppear()
		{
			base.OnViewWillAppear();

			// Coming back from the background keeps the adapter implementation that is already
			// loaded; it is only loaded on a fresh appearance.
			if (!appSentToBackground)
			{
				if (string.IsNullOrEmpty(prefs.Rp1210Implementation))
				{
					prefs.Rp1210Implementation = "cim16r32";
					prefs.Save();
				}

				if (!string.IsNullOrEmpty(prefs.Rp1210Implementation))
					chameleon.Load(prefs.Rp1210Implementation, prefs.Rp1210DeviceId, prefs.Rp1210DiscoveryString);
			}

			appSentToBackground = false;

			RaisePropertyChanged(() => DatalinkAdapterSubText);

			// Subscribed here and removed in OnViewWillDisappear, so generic messages only raise
			// dialogs while this page is shown.
			xvdsClient.GenericMessageReceived += XvdsClient_GenericMessageReceived;
		}

		protected override async void OnViewDidAppear()
		{
			base.OnViewDidAppear();

			// Shows the progress dialog again, because OnViewWillDisappear hides it while a scan
			// or connection may still be running.
			switch (snapshotState)
			{
				case SnapshotState.IdentifyingVehicle:
					progress.Show(Strings.IdentifyingVehicle);
					break;
				case SnapshotState.ConnectingVehicle:
					progress.Show(Strings.ConnectingToVehicle);
					break;
			}

			if (connectIfDiagnosticAdapterSelected)
			{
				// If a diagnostic adapter is selected then make a connection with it
				if (!string.IsNullOrEmpty(prefs.Rp1210DiscoveryString))
					await ConnectAsync();

				// The flag is cleared even when no adapter was chosen, so backing out of adapter
				// selection does not leave a pending connect.
				connectIfDiagnosticAdapterSelected = false;
			}

			appSentToBackground = false;
		}

		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();

			xvdsClient.GenericMessageReceived -= XvdsClient_GenericMessageReceived;

			progress.Hide();
		}

		protected override void OnAppSentToBackground()
		{
			base.OnAppSentToBackground();

			// The flag is set before Disconnect so any awaited scan or connect in ConnectAsync
			// sees it and stops.
			appSentToBackground = true;

			Disconnect();
			progress.Hide();
		}

		#endregion

		#region Action methods

		/// <summary>
		/// Connects to the availiable RP-1210 device.
		/// </summary>
		private async Task ConnectAsync()
		{
			try
			{
				// The state is set before the first await so that a repeated command tap during
				// the scan is ignored.
				snapshotState = SnapshotState.IdentifyingVehicle;
				progress.Show(Strings.IdentifyingVehicle);

				// Start the scan
				var modules = await scan.ScanAsync();

				// The scan can finish after the app was backgrounded; continuing would connect
				// with no user present.
				if (appSentToBackground)
				{
					Disconnect();
					return;
				}

				// Make sure we got some modules back from the scan
				if (modules.Count == 0)
				{
					snapshotState = SnapshotState.None;
					await errorDialog.Show(Strings.NoModulesDetectedHint, Strings.NoModulesDetected, () => ContactTorlalorCommand.Execute(null));
					return;
				}

				// Make sure the equipment has module Id 1350
				if (modules.Count(o => o.ModuleId == 1350) == 0)
				{
					snapshotState = SnapshotState.None;

					// Only the first module's make is used for the message; the text falls back
					// from friendly name to raw make to a generic message.
					var vehicleMake = modules[0].ReceivedMake;
					var vehicleMakeFriendlyName = VehicleMake.GetFriendlyName(vehicleMake);
					if (!string.IsNullOrEmpty(vehicleMakeFriendlyName))
						await errorDialog.Show(string.Format(Strings.EngineNotSupportedError, vehicleMakeFriendlyName),
							Strings.EngineNotSupportedErrorCaption);
					else if (!string.IsNullOrEmpty(vehicleMake))
						await errorDialog.Show(string.Format(Strings.EngineNotSupportedError, vehicleMake), Strings.EngineNotSupportedErrorCaption);
					else
						await errorDialog.Show(Strings.GeneralEngineNotSupportedError, Strings.EngineNotSupportedErrorCaption);
					return;
				}

				snapshotState = SnapshotState.ConnectingVehicle;
				progress.Show(Strings.ConnectingToVehicle);

				await connect.ConnectAsync(modules);

				// Any result other than an XVDS connection is treated as failed; the state is
				// reset through Disconnect.
				if (appSentToBackground || connect.ConnectionType != ConnectionType.Connected)
				{
					Disconnect();
					return;
				}

				snapshotState = SnapshotState.None;
				NavigationService.NavigateTo(ViewModelLocator.EquipmentSummaryPageKey);
			}
			catch (Rp1210Exception ex)
			{
				// Errors raised after the app was backgrounded are dropped, since Disconnect has
				// already reset the state.
				if (!appSentToBackground)
				{
					snapshotState = SnapshotState.None;
					progress.Hide();

					if (!string.IsNullOrEmpty(ex.Message))
					{
						// RP-1210 returned a nice error message, show that
						await errorDialog.Show(string.Format("{0} ({1})", ex.Message, ex.ErrorCode), Strings.VehicleConnectionErrorCaption);
					}
					else
					{
						// See if this is one of the common error codes
						switch (ex.ErrorCode)
						{
							// Case 142 has no statements and falls through to 275, so both codes
							// show the adapter connection error.
							case 142:
								// ERR_INVALID_CLIENT_ID

							case 275:
								// ERR_VDP_TIMEOUT

								await errorDialog.Show(string.Format(Strings.DatalinkAdapterConnectionError, prefs.Rp1210DeviceDescription), Strings.DatalinkAdapterConnectionErrorCaption, () => ContactTorlalorCommand.Execute(null));
								break;
							default:
								// Show generic error message
								await errorDialog.Show(string.Format("{0} ({1})", Strings.NoModulesDetectedHint, ex.ErrorCode), Strings.VehicleConnectionErrorCaption, () => ContactTorlalorCommand.Execute(null));
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Connects to the equipment.
		/// </summary>
		private async Task ConnectToVehicle()
		{
			// Make sure RP-1210 has been configured
			if (string.IsNullOrEmpty(prefs.Rp1210Implementation) || string.IsNullOrEmpty(prefs.Rp1210DiscoveryString))
			{
				// Resolved through the locator on demand instead of through the constructor.
				var alertDialogService = ServiceLocator.Current.GetInstance<IAlertDialogService>();
				alertDialogService.Show(Strings.DatalinkAdapterRequired, new[] { Strings.SelectDatalinkAdapter, Strings.PurchaseDatalinkAdapter }, index =>
				{
					switch (index)
					{
						// The index follows the order of the button array: 0 selects an adapter, 1
						// shows where to buy one.
						case 0:
							connectIfDiagnosticAdapterSelected = true;
							NavigationService.NavigateTo(ViewModelLocator.SelectAdapterModelPageKey);
							break;
						case 1:
							NavigationService.NavigateTo(ViewModelLocator.DatalinkAdaptersPageKey);
							break;
					}
				});

				return;
			}

			await ConnectAsync();
		}

		/// <summary>
		/// Disconnect from the RP-1210 device.
		/// </summary>
		private async void Disconnect()
		{
			// Marshalled to the UI thread because Disconnect can be called from a background
			// event.
			dispatcher.Invoke(() => progress.Hide());
			log.WriteLine("Disconnecting...");
			snapshotState = SnapshotState.None;

			// Only an XVDS connection is torn down; any other type is left as it is.
			if (connect.ConnectionType == ConnectionType.Connected)
				await connect.DisconnectAsync();
		}

		#endregion

		#region Events

		/// <summary>
		/// Called when the ConnectionService changes its connection type.
		/// </summary>
		private void ConnectionService_ConnectionTypeChanged(object sender, EventArgs e)
		{
			var connectionType = connect.ConnectionType;
			if (connectionType != ConnectionType.Connected)
				return;

			moduleService.Vin = scan.Vin;
		}

		/// <summary>
		/// Subscribed to only XVDS 2.0 events.
		/// </summary>
		private async Task<bool> ConnectionService_ProceedWithFailedModules(object sender, IList<IXvdsModule> modules)
		{
			if (modules != null && modules.Count > 0)
			{
				// If any module reports registration result 6 then we continue to the app and skip the module connection
				if (modules.Count(o => o.RegistrationResult == 6) > 0)
					return false; // proceed without modules
				
				// Ask user if they want to proceed with errors
				var modulesWithErrors = new StringBuilder(Strings.ModuleRegistrationError);
				modulesWithErrors.AppendLine();
				modulesWithErrors.AppendLine();
				foreach (var module in modules)
				{
					if (!module.Registered)
						modulesWithErrors.AppendLine(string.Format("{0} ({1})", module.ApplicationName, module.RegistrationResult));
				}

				await errorDialog.Show(modulesWithErrors.ToString(), Strings.ModuleRegistrationErrorCaption);
				// For example, with modules A unregistered and B registered, the result is true
				// whatever the order of the list.
				return modules.Any(o => o.Registered);	// proceed with modules if any module is registered
			}

			return false;	// proceed without modules
		}

		/// <summary>
		/// Subscribed to only XVDS 2.0 events.
		/// </summary>
		private void XvdsClient_ConnectionStatusReceived(object sender, ConnectionStatusReceivedEventArgs e)
		{
			if (connect.ConnectionType == ConnectionType.Connected)
			{
				// All of the XVDS 2.0 modules have disconnected
				if (xvdsClient.Modules.All(o => o.ConnectionStatus == ConnectionStatus.VehicleDisconnected))
				{
					dispatcher.Invoke(() => DisconnectCommand.Execute(null));
				}
			}
		}

		/// <summary>
		/// Subscribed to only XVDS 2.0 events.
		/// </summary>
		private void XvdsClient_GenericMessageReceived(object sender, GenericMessageReceivedEventArgs e) 
		{
			dispatcher.Invoke(() => errorDialog.Show(e.Message, null));
		}

		#endregion

		private enum SnapshotState
		{
			None = 0,
			IdentifyingVehicle = 1,
			ConnectingVehicle = 2
		}
	}
}
