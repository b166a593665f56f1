/*
 * Sets up the app's dependency container and gives views access to its view models. A static
 * constructor points CommonServiceLocator at MVVM Light's SimpleIoc.Default, registers service
 * interfaces with their implementations, then registers each view model by its own class. Every
 * instance property asks ServiceLocator.Current for its view model, so the container builds it on
 * first request, fills its constructor parameters from other registrations, and returns the same
 * cached object afterwards. The string constants are page keys that view models pass to
 * NavigationService.NavigateTo and compare with CurrentPageKey.
 */
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Ioc;
using Dorvodor.Rp1210.Mobile;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Registers the services and view models of the application and gives access to the view models.
	/// </summary>
	public class ViewModelLocator
	{
		#region Page Keys
		// Common operational levels
		public const string RootPageKey = "-- ROOT --";
		/// <summary>
		/// ScanVehicleViewModel compares NavigationService.CurrentPageKey with these values before
		/// navigating, so each key's text must stay distinct; renaming a constant is harmless, but
		/// two keys with equal text could not be told apart.
		/// </summary>
		public const string UpdateRequiredPageKey = "UpdateRequiredPageKey";
		public const string SplashPageKey = "SplashPageKey";
		public const string IntroPageKey = "IntroPageKey";
		/// <summary>
		/// Reached from the scan page when the user picks the second choice of the prompt shown
		/// when no adapter is configured.
		/// </summary>
		public const string DatalinkAdaptersPageKey = "DatalinkAdaptersPageKey";
		public const string FeaturesPageKey = "FeaturesPageKey";
		public const string TermsOfServicePageKey = "TermsOfServicePageKey";
		public const string ContactUsPageKey = "ContactUsPageKey";

		// Page Level View models
		public const string ScanVehiclePageKey = "ScanVehiclePageKey";
		/// <summary>
		/// ScanVehicleViewModel navigates here only after a scan finds module 1350 and the
		/// connection service then reports Connected.
		/// </summary>
		public const string EquipmentSummaryPageKey = "EquipmentSummaryPageKey";
		public const string EquipmentDataplatePageKey = "EquipmentDataplatePageKey";
		public const string SelectAdapterPageKey = "SelectAdapterPageKey";
		public const string ModuleOverviewPageKey = "ModuleOverviewPageKey";
		public const string ModuleDataplatePageKey = "ModuleDataplatePageKey";
		public const string ModuleFaultsPageKey = "ModuleFaultsPageKey";
		public const string ModuleFaultDetailPageKey = "ModuleFaultDetailPageKey";
		public const string ModuleDataCategoriesPageKey = "ModuleDataCategoriesPageKey";
		public const string ModuleDataMonitorPageKey = "ModuleDataMonitorPageKey";
		public const string ModuleDataMonitorDetailPageKey = "ModuleDataMonitorDetailPageKey";
		public const string ModuleDiagnosticTestsPageKey = "ModuleDiagnosticTestsPageKey";
		public const string ModuleTripInformationPageKey = "ModuleTripInformationPageKey";
		public const string ErrorMessageDialogPageKey = "ErrorMessageDialogPageKey";
		public const string SettingsPageKey = "SettingsPageKey";
		public const string DiagTestsPageKey = "DiagTestsPageKey";
		public const string StartDiagnosticTestPageKey = "StartDiagnosticTestPageKey";
		public const string PreconditionsPageKey = "PreconditionsPageKey";
		/// <summary>
		/// Both the adapter prompt on the scan page and SelectAdapterCommand navigate to this key,
		/// not to SelectAdapterPageKey.
		/// </summary>
		public const string SelectAdapterModelPageKey = "SelectAdapterModelPageKey";
		public const string DiagTestCylinderCutoutPageKey = "DiagTestCylinderCutoutPageKey";
		public const string DiagTestVariableArgumentPageKey = "DiagTestVariableArgumentPageKey";
		#endregion

		/// <summary>
		/// Runs once, before the first ViewModelLocator instance is created. Reading a page key
		/// does not trigger it, because C# constants are copied into the code that uses them, so
		/// the container exists only once something creates a locator.
		/// </summary>
		static ViewModelLocator()
		{
			// The factory wraps the same SimpleIoc.Default each time, so ServiceLocator.Current
			// and direct SimpleIoc.Default calls share one set of registrations and cached
			// instances; ScanVehicleViewModel resolves IAlertDialogService through
			// ServiceLocator.Current as well.
			ServiceLocator.SetLocatorProvider(() => new SimpleIocServiceLocator(SimpleIoc.Default));
			// Each interface maps to one implementation, which SimpleIoc builds lazily on first
			// resolve, so the order of these calls does not matter for constructor dependencies.
			SimpleIoc.Default.Register<IModuleService, ModuleService>();
			SimpleIoc.Default.Register<IConnectionService, ConnectionService>();
			SimpleIoc.Default.Register<IRp1210Client, Rp1210Client>();
			SimpleIoc.Default.Register<IScanVehicleService, ScanVehicleService>();
			SimpleIoc.Default.Register<ISnapshot, Snapshot>();
			SimpleIoc.Default.Register<IGxService, GxService>();

			// View models register by concrete class. Their constructor parameters are resolved
			// from the container on first request, so every parameter type must be registered by
			// then or resolution fails.
			SimpleIoc.Default.Register<UpdateRequiredViewModel>();
			SimpleIoc.Default.Register<SplashViewModel>();
			SimpleIoc.Default.Register<IntroViewModel>();
			SimpleIoc.Default.Register<ContactUsViewModel>();
			SimpleIoc.Default.Register<DatalinkAdaptersViewModel>();
			SimpleIoc.Default.Register<FeaturesViewModel>();
			SimpleIoc.Default.Register<TermsOfServiceViewModel>();
			// Because SimpleIoc caches one instance per type, the ScanVehicleViewModel constructor
			// runs once: its subscriptions to connection service and XVDS client events are made
			// once, and its snapshot state survives leaving and returning to the page.
			SimpleIoc.Default.Register<ScanVehicleViewModel>();
			SimpleIoc.Default.Register<EquipmentSummaryViewModel>();
			SimpleIoc.Default.Register<EquipmentDataplateViewModel>();
			SimpleIoc.Default.Register<SelectAdapterViewModel>();
			SimpleIoc.Default.Register<ModuleOverviewViewModel>();
			SimpleIoc.Default.Register<ModuleDataplateViewModel>();
			SimpleIoc.Default.Register<ModuleTripInformationViewModel>();
			SimpleIoc.Default.Register<ModuleDataCategoriesViewModel>();
			SimpleIoc.Default.Register<ModuleDataMonitorViewModel>();
			SimpleIoc.Default.Register<ModuleDataMonitorDetailViewModel>();
			SimpleIoc.Default.Register<SettingsViewModel>();
			SimpleIoc.Default.Register<ModuleFaultsViewModel>();
			SimpleIoc.Default.Register<ModuleFaultDetailViewModel>();
			SimpleIoc.Default.Register<ModuleDiagnosticTestsViewModel>();
			SimpleIoc.Default.Register<StartDiagnosticTestViewModel>();
			SimpleIoc.Default.Register<DiagTestCylinderCutoutViewModel>();
			SimpleIoc.Default.Register<DiagTestVariableArgumentViewModel>();
			SimpleIoc.Default.Register<PreconditionsViewModel>();
			SimpleIoc.Default.Register<SelectAdapterModelViewModel>();
		}

		/// <summary>
		/// Gets the UpdateRequiredViewModel
		/// </summary>
		public UpdateRequiredViewModel UpdateRequiredViewModel
		{
			get
			{
				// GetInstance creates the instance on the first call and returns the cached one
				// afterwards; every property below follows this pattern, so a page bound to it
				// gets the same view model object each time.
				return ServiceLocator.Current.GetInstance<UpdateRequiredViewModel>();
			}
		}

		/// <summary>
		/// Gets the Splash page ViewModel.
		/// </summary>
		public SplashViewModel SplashViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<SplashViewModel>();
			}
		}

		/// <summary>
		/// Gets the Intro page ViewModel.
		/// </summary>
		public IntroViewModel IntroViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<IntroViewModel>();
			}
		}

		/// <summary>
		/// Gets the ContactUsViewModel view model.
		/// </summary>
		public ContactUsViewModel ContactUsViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ContactUsViewModel>();
			}
		}

		/// <summary>
		/// Gets the DatalinkAdaptersViewModel view model.
		/// </summary>
		public DatalinkAdaptersViewModel DatalinkAdaptersViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<DatalinkAdaptersViewModel>();
			}
		}

		/// <summary>
		/// Gets the FeaturesViewModel view model.
		/// </summary>
		public FeaturesViewModel FeaturesViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<FeaturesViewModel>();
			}
		}

		/// <summary>
		/// Gets the TermsOfServiceViewModel view model.
		/// </summary>
		public TermsOfServiceViewModel TermsOfServiceViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<TermsOfServiceViewModel>();
			}
		}

		/// <summary>
		/// Gets the ScanVehicleViewModel page ViewModel.
		/// </summary>
		public ScanVehicleViewModel ScanVehicleViewModel
		{
			get
			{
				// The cached instance keeps its snapshot state between visits, which lets
				// OnViewDidAppear show the progress dialog again for a scan or connection still
				// running.
				return ServiceLocator.Current.GetInstance<ScanVehicleViewModel>();
			}
		}

		/// <summary>
		/// Gets the Equipment summary page ViewModel.
		/// </summary>
		public EquipmentSummaryViewModel EquipmentSummaryViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<EquipmentSummaryViewModel>();
			}
		}

		/// <summary>
		/// Gets the Equipment dataplate page ViewModel.
		/// </summary>
		public EquipmentDataplateViewModel EquipmentDataplateViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<EquipmentDataplateViewModel>();
			}
		}

		/// <summary>
		/// Gets the SelectAdapter view model
		/// </summary>
		public SelectAdapterViewModel SelectAdapterViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<SelectAdapterViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleOverview view model
		/// </summary>
		public ModuleOverviewViewModel ModuleOverviewViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleOverviewViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleDataplateViewModel view model
		/// </summary>
		public ModuleDataplateViewModel ModuleDataplateViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleDataplateViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleTripInformationViewModel view model
		/// </summary>
		public ModuleTripInformationViewModel ModuleTripInformationViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleTripInformationViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleFaultsViewModel view model
		/// </summary>
		public ModuleFaultsViewModel ModuleFaultsViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleFaultsViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleFaultDetailViewModel view model
		/// </summary>
		public ModuleFaultDetailViewModel ModuleFaultDetailViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleFaultDetailViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleDataCategoriesViewModel 
		/// </summary>
		public ModuleDataCategoriesViewModel ModuleDataCategoriesViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleDataCategoriesViewModel>();
			}
		}

		/// <summary>
		/// Gets the SettingsViewModel 
		/// </summary>
		public SettingsViewModel SettingsViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<SettingsViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleDataMonitorViewModel
		/// </summary>
		public ModuleDataMonitorViewModel ModuleDataMonitorViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleDataMonitorViewModel>();
			}
		}

		/// <summary>
		/// Gets the ModuleDataMonitorDetailViewModel
		/// </summary>
		public ModuleDataMonitorDetailViewModel ModuleDataMonitorDetailViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<ModuleDataMonitorDetailViewModel>();
			}
		}

		/// <summary>
		/// Gets the DiagnosticTestsViewModel
		/// </summary>
		public ModuleDiagnosticTestsViewModel DiagnosticTestsViewModel
		{
			get
			{
				// The property name differs from its type, ModuleDiagnosticTestsViewModel;
				// bindings must use the name DiagnosticTestsViewModel.
				return ServiceLocator.Current.GetInstance<ModuleDiagnosticTestsViewModel>();
			}
		}

		/// <summary>
		/// Gets the StartDiagnosticTestViewModel
		/// </summary>
		public StartDiagnosticTestViewModel StartDiagnosticTestViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<StartDiagnosticTestViewModel>();
			}
		}

		/// <summary>
		/// Gets the diagTestCylinderCutoutViewModel
		/// </summary>
		public DiagTestCylinderCutoutViewModel DiagTestCylinderCutoutViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<DiagTestCylinderCutoutViewModel>();
			}
		}

		/// <summary>
		/// Gets the diagTestVariableArgumentViewModel
		/// </summary>
		public DiagTestVariableArgumentViewModel DiagTestVariableArgumentViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<DiagTestVariableArgumentViewModel>();
			}
		}

		/// <summary>
		/// Gets the PreconditionsViewModel
		/// </summary>
		public PreconditionsViewModel PreconditionsViewModel
		{
			get
			{
				return ServiceLocator.Current.GetInstance<PreconditionsViewModel>();
			}
		}

		/// <summary>
		/// Gets the SelectAdapterModelViewModel
		/// </summary>
		public SelectAdapterModelViewModel SelectAdapterModelViewModel
		{
			get
			{
				// The scan page sets a static flag before navigating here, so on return it
				// connects automatically if a discovery string has been saved.
				return ServiceLocator.Current.GetInstance<SelectAdapterModelViewModel>();
			}
		}
	}
}
