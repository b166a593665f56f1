/*
 * Shows one vehicle module's description, model, serial number and counts of active and inactive
 * fault codes, and navigates to that module's dataplate, faults, data categories, diagnostic tests
 * and trip information pages. Module must be set before the view appears, because the counts are
 * read from its underlying module on appearance. While the view is visible it listens to the
 * client's fault-code event and recounts when a fault arrives for this module; the handler is
 * removed when the view is about to disappear, so a hidden page does not keep recounting.
 */
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using System.Linq;

namespace Torlalor.Mobile.ViewModel
{
    public class ModuleOverviewViewModel : TorlalorViewModel
    {
        private readonly IXvdsClient xvdsClient;
        private readonly IModuleService moduleService;
        private RelayCommand showModuleDataplateCommand;
        private RelayCommand showModuleFaultsCommand;
        private RelayCommand showModuleDataMonitorCommand;
        private RelayCommand showModuleDiagnosticTestsCommand;
        private RelayCommand showModuleTripInformationCommand;
        int activeFaultCount = 0;
        int inactiveFaultCount = 0;

        public ModuleOverviewViewModel(IXvdsClient xvdsClient, IModuleService moduleService)
        {
            this.xvdsClient = xvdsClient;
            this.moduleService = moduleService;
        }

        /// <summary>
        /// Must be set before the view appears; the description, model and serial properties return
        /// null while it is null.
        /// </summary>
        public ModuleModel Module { get; set; }
        public string ModuleDescription { get { return Module?.Description; } }
        public string ModuleModel { get { return Module?.Model; } }
        public string ModuleSerialNumber { get { return Module?.SerialNumber; } }
        /// <summary>
        /// Set raises property-changed only when the count actually changes.
        /// </summary>
        public int ActiveFaultCount { get { return activeFaultCount; } set { Set(ref activeFaultCount, value); } }
        public int InactiveFaultCount { get { return inactiveFaultCount; } set { Set(ref inactiveFaultCount, value); } }
        public string Vin { get { return moduleService.Vin; } }
        public RelayCommand ShowModuleDataplateCommand { get { return showModuleDataplateCommand ?? (showModuleDataplateCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "ModuleDataplatePageKey") return; NavigationService.NavigateTo("ModuleDataplatePageKey", Module); })); } }
        public RelayCommand ShowModuleFaultsCommand { get { return showModuleFaultsCommand ?? (showModuleFaultsCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "ModuleFaultsPageKey") return; NavigationService.NavigateTo("ModuleFaultsPageKey", Module); })); } }
        /// <summary>
        /// The data monitor command opens the module's data categories page, not a page of its own.
        /// </summary>
        public RelayCommand ShowModuleDataMonitorCommand { get { return showModuleDataMonitorCommand ?? (showModuleDataMonitorCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "ModuleDataCategoriesPageKey") return; NavigationService.NavigateTo("ModuleDataCategoriesPageKey", Module); })); } }
        public RelayCommand ShowModuleDiagnosticTestsCommand { get { return showModuleDiagnosticTestsCommand ?? (showModuleDiagnosticTestsCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "ModuleDiagnosticTestsPageKey") return; NavigationService.NavigateTo("ModuleDiagnosticTestsPageKey", Module); })); } }
        public RelayCommand ShowModuleTripInformationCommand { get { return showModuleTripInformationCommand ?? (showModuleTripInformationCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "ModuleTripInformationPageKey") return; NavigationService.NavigateTo("ModuleTripInformationPageKey", Module); })); } }

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            // Subscribed before the first count, so a fault arriving between the two still
            // triggers a recount.
            xvdsClient.FaultCodeReceived += XvdsClient_FaultCodeReceived;

            UpdateFaultCounts();
        }

        protected override void OnViewWillDisappear()
        {
            base.OnViewWillDisappear();

            xvdsClient.FaultCodeReceived -= XvdsClient_FaultCodeReceived;
        }

        private void UpdateFaultCounts()
        {
            // Each count enumerates the fault codes separately; for example 3 active and 2
            // inactive codes give ActiveFaultCount 3 and InactiveFaultCount 2.
            ActiveFaultCount = Module.XvdsModule.FaultCodes.Count(o => o.IsActive);
            InactiveFaultCount = Module.XvdsModule.FaultCodes.Count(o => !o.IsActive);
        }

        private void XvdsClient_FaultCodeReceived(object sender, FaultCodeReceivedEventArgs e)
        {
            // Compares module references, so faults reported for other modules on the same client
            // are ignored.
            if (e.FaultCode.Module == Module.XvdsModule)
                UpdateFaultCounts();
        }
    }
}
