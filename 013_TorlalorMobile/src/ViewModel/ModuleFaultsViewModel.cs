using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Provides a view model for faults and analysis.
	/// </summary>
	public class ModuleFaultsViewModel : TorlalorViewModel
	{
		private readonly IErrorDialogService errorDialog;
		private readonly IModuleService moduleService;
		private readonly IProgressDialogService progressDialog;
		private readonly IToastDialogService toastDialog;
		private readonly IXvdsClient xvdsClient;
		private readonly ILogService log;
		private RelayCommand clearFaultsCommand;
		private RelayCommand<FaultModel> faultSelectedCommand;
		private bool clearingFaults;

		public ModuleFaultsViewModel(
			IErrorDialogService errorDialog,
			IModuleService moduleService,
			IProgressDialogService progressDialog,
			IToastDialogService toastDialog,
			IXvdsClient xvdsClient,
			ILogService log)
		{
			this.errorDialog = errorDialog;
			this.moduleService = moduleService;
			this.progressDialog = progressDialog;
			this.toastDialog = toastDialog;
			this.xvdsClient = xvdsClient;
			this.log = log;

			this.Faults = new ObservableCollection<FaultModel>();
			this.Title = Strings.FaultsAndAnalysis;
		}

		/// <summary>
		/// Occurs when a fault's status has changed.
		/// </summary>
		public event EventHandler<FaultModel> StatusChanged;

		/// <summary>
		/// Gets or sets the module.
		/// </summary>
		/// <value>The module.</value>
		public ModuleModel Module { get; set; }

		/// <summary>
		/// Gets the module's description.
		/// </summary>
		/// <value>The module's description.</value>
		public string ModuleDescription
		{
			get { return this.Module?.Description; }
		}

		/// <summary>
		/// Gets the vehicle identification number.
		/// </summary>
		/// <value>The vehicle identification number.</value>
		public string Vin
		{
			get { return this.moduleService.Vin; }
		}

		/// <summary>
		/// Gets or sets the list of faults for the module.
		/// </summary>
		/// <value>The list of faults for the module.</value>
		public ObservableCollection<FaultModel> Faults { get; private set; }

		/// <summary>
		/// Gets the clear faults command.
		/// </summary>
		/// <value>The clear faults command.</value>
		public RelayCommand ClearFaultsCommand
		{
			get { return this.clearFaultsCommand ?? (this.clearFaultsCommand = new RelayCommand(async () => await OnClearFaults(), OnClearFaultsEnabled)); }
		}

		/// <summary>
		/// Gets the fault selected command.
		/// </summary>
		/// <value>The fault selected command.</value>
		public RelayCommand<FaultModel> FaultSelectedCommand
		{
			get { return this.faultSelectedCommand ?? (this.faultSelectedCommand = new RelayCommand<FaultModel>((fault) =>
			{
				// A second tap arrives while the detail page is already current, so navigating
				// again would stack a duplicate page.
				if (NavigationService.CurrentPageKey == "ModuleFaultDetailPageKey")
				{
					// ignore multiple taps on same row
					return;
				}

				this.NavigationService.NavigateTo("ModuleFaultDetailPageKey", fault);
			})); }
		}

		/// <summary>
		/// Called before the view is about to become visible.
		/// </summary>
		protected override void OnViewWillAppear()
		{
			// Faults is cleared and refilled, so the list always restarts from the
			// module's current fault codes each time the view appears.
			base.OnViewWillAppear();

			// clear the bound collection of FaultModels
			this.Faults.Clear();

			// convert XvdsFaultCodes to FaultModels and add then to the collection
			foreach (var faultCode in this.Module.XvdsModule.FaultCodes)
			{
				this.Faults.Add(new FaultModel(faultCode));
			}

			// Subscribed only while visible; OnViewWillDisappear removes the same handler, so
			// appear and disappear must stay paired or received faults are handled twice.
			this.Module.XvdsModule.FaultCodeReceived += XvdsModule_FaultCodeReceived;
		}

		/// <summary>
		/// Called before the view is about to be hidden.
		/// </summary>
		protected override void OnViewWillDisappear()
		{
			base.OnViewWillDisappear();

			this.Module.XvdsModule.FaultCodeReceived -= XvdsModule_FaultCodeReceived;
		}

		private async Task OnClearFaults()
		{
			log.WriteLine("ModuleFaultsViewModel.OnClearFaults enter");

			// Feeds OnClearFaultsEnabled so the command reports itself disabled while a clear is
			// running.
			this.clearingFaults = true;

			this.progressDialog.Show(Strings.ClearingFaultCodes);

			// the adapter can get confused when trying to clear faults and receive 
			// faults from subscribed groups at the same time. to avoid this situation,
			// unsubscribe from all groups before trying to clear.
			this.xvdsClient.UnsubscribeFaultCodeGroups();

			// Runs on a worker thread so the progress dialog stays responsive while the adapter
			// clears and settles.
			bool faultsCleared = await this.ClearFaultCodesAsync();
			if (faultsCleared)
			{
				// clear the faults
				this.Faults.Clear();

				// The progress dialog stays up for two more seconds before the toast is shown.
				await Task.Delay(2000);
				this.toastDialog.Show(Strings.FaultCodesCleared);
			}

			// The dialog is hidden and groups re-subscribed on both outcomes, before any error
			// dialog, so the user never sees the error over a stale progress dialog.
			this.progressDialog.Hide();

			// re-subscribe to the unsubscribed fault code groups.
			this.xvdsClient.SubscribeFaultCodeGroups();

			if (!faultsCleared)
			{
				await this.errorDialog.Show(Strings.ClearFaultsError, Strings.ClearFaultsErrorCaption, () =>
				{
					this.ContactTorlalorCommand.Execute(null);
				});
			}

			// Reset only after the error dialog has been awaited, so the command stays disabled
			// while that dialog is open.
			this.clearingFaults = false;

			log.WriteLine("ModuleFaultsViewModel.OnClearFaults exit");
		}

		private bool OnClearFaultsEnabled()
		{
			var result = !this.clearingFaults;
			log.WriteLine(String.Format("ModuleFaultsViewModel.OnClearFaultsEnabled = {0}", result));
			return result;
		}

		private Task<bool> ClearFaultCodesAsync()
		{
			// ClearFaultCodes blocks, so it runs inside Task.Run; the blocking two-second wait
			// after it keeps the caller from re-subscribing immediately after the clear.
			return Task.Run(() =>
				{
					var result = false;
					try
					{
						result = this.Module.XvdsModule.ClearFaultCodes();
					}
					catch (Exception ex)
					{
						log.WriteLine(String.Format("ModuleFaultsViewModel.ClearFaultCodesAsync failed: {0}", ex.Message));
					}
					Task.Delay(2000).Wait();
					return result;
				});
		}

		/// <summary>
		/// Raised by the module, possibly off the UI thread, so every change to Faults goes through
		/// the Dispatcher.
		/// </summary>
		private void XvdsModule_FaultCodeReceived(object sender, FaultCodeReceivedEventArgs e)
		{
			// if the fault code is new, add it to the model; otherwise report its status change
			this.Dispatcher.Invoke(() =>
				{
					// Matches by reference to the fault code object; SingleOrDefault throws if the
					// same code was ever added twice.
					var fault = this.Faults.SingleOrDefault(o => o.XvdsFault == e.FaultCode);
					if (fault == null)
					{
						var newFault = new FaultModel(e.FaultCode);
						this.Faults.Add(newFault);
					}
					else
					{
						this.StatusChanged?.Invoke(this, fault);
					}
				});
		}
	}
}
