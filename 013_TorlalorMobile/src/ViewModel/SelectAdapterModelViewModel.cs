using Torlalor.Mobile.Model;
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Rp1210Api;
using CommonServiceLocator;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Provides a view model for selection a diagnostic adapter model.
	/// </summary>
	public class SelectAdapterModelViewModel : TorlalorViewModel
	{
		private readonly IUserPreferences preferences;
		private DiagnosticAdapter[] diagnosticAdapters;
		private RelayCommand<DiagnosticAdapter> adapterModelSelectedCommand;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectAdapterModelViewModel"/> class.
		/// </summary>
		public SelectAdapterModelViewModel(IUserPreferences preferences)
		{
			this.preferences = preferences;

			// Only three adapters are offered; the other models handled by OnAdapterSelected
			// cannot be chosen from this list.
			this.diagnosticAdapters = new[]
			{
				new DiagnosticAdapter ("DORVODOR Blue-Link™", DiagnosticAdapterModel.DorvodorBlueLink),
				new DiagnosticAdapter ("DORVODOR Blue-Link™ Mini", DiagnosticAdapterModel.DorvodorBlueLinkMini),
				new DiagnosticAdapter ("DORVODOR USB-Link 2", DiagnosticAdapterModel.DorvodorUsbLink2),
			};

			this.Title = "Select Adapter Model";
		}

		/// <summary>
		/// Gets or sets the action to invoke when the adapter selection should be shown.
		/// </summary>
		/// <value>The action invoked when the adapter selection should be shown.</value>
		public Action ShowAdapterSelectionView { get; set; }

		/// <summary>
		/// Gets the list of Diagnostic Adapters.
		/// </summary>
		/// <value>The list of diagnostic adapters.</value>
		public DiagnosticAdapter[] DiagnosticAdapters
		{
			get { return this.diagnosticAdapters; }
		}

		/// <summary>
		/// Gets the adapter model selected command.
		/// </summary>
		/// <value>The adapter model selected command.</value>
		public RelayCommand<DiagnosticAdapter> AdapterModelSelectedCommand
		{
			get { return this.adapterModelSelectedCommand ?? (this.adapterModelSelectedCommand = new RelayCommand<DiagnosticAdapter>(OnAdapterSelected)); }
		}

		/// <summary>
		/// Gets the selected diagnostic adapter model.
		/// </summary>
		/// <value>The selected diagnostic adapter model.</value>
		public DiagnosticAdapterModel SelectedAdapterModel { get; private set; }

		private void OnAdapterSelected(DiagnosticAdapter adapterModel)
		{
			// Stored before the implementation is switched, so it reflects the choice even if
			// switching fails.
			this.SelectedAdapterModel = adapterModel.Model;

			// Each model maps to the RP1210 implementation name that is saved and matched against
			// VendorFile; an unlisted model changes nothing but the selection.
			switch (adapterModel.Model)
			{
				case DiagnosticAdapterModel.DorvodorBlueLink:
				case DiagnosticAdapterModel.DorvodorBlueLinkMini:
					SetDefaultRp1210Implementation("nblr32");
					break;

				case DiagnosticAdapterModel.DorvodorUsbLink2:
					SetDefaultRp1210Implementation("nuln2r32");
					break;

				case DiagnosticAdapterModel.TorlalorInline7:
					SetDefaultRp1210Implementation("cil7r32");
					break;

				case DiagnosticAdapterModel.TorlalorInlineMini:
					SetDefaultRp1210Implementation("cimr32");
					break;

				case DiagnosticAdapterModel.TorlalorInlineMini16Pin:
					SetDefaultRp1210Implementation("cim16r32");
					break;
			}

			// An assigned callback takes precedence over navigation; the page-key check avoids
			// pushing the adapter page twice.
			if (ShowAdapterSelectionView != null)
			{
				ShowAdapterSelectionView();
			}
			else if (NavigationService.CurrentPageKey != "SelectAdapterPageKey")
			{
				NavigationService.NavigateTo("SelectAdapterPageKey");
			}
		}

		private void SetDefaultRp1210Implementation(string implementation)
		{
			// Saved before SetImplementation is attempted, so the preference persists even when
			// switching fails.
			this.preferences.Rp1210Implementation = implementation;
			this.preferences.Save();

			try
			{
				ServiceLocator.Current.GetInstance<IRp1210Api>().SetImplementation(implementation);
			}
			catch (Exception ex)
			{
				var dialog = ServiceLocator.Current.GetInstance<IDialogService>();
				dialog.ShowMessage(ex.Message, null);
			}

			var rp1210 = ServiceLocator.Current.GetInstance<IRp1210>();
			if (rp1210.Vendors != null)
			{
				// Becomes null when no vendor's file name matches the implementation;
				// SingleOrDefault throws if more than one matches.
				ServiceLocator.Current.GetInstance<IRp1210Client>().Vendor = rp1210.Vendors.SingleOrDefault(o => o.VendorFile == implementation);
			}
		}
	}
}
