/*
 * Lists the vehicle modules that need GUI support for the current connection session and lets the
 * user open the equipment dataplate page or a chosen module's overview page. The module list is
 * rebuilt only when the connection service reports a session id different from the one last seen,
 * so returning to the page within one session keeps the existing list. Each module model comes
 * from the module service, which also supplies the VIN shown on the page.
 */
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Xvds;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Torlalor.Mobile.ViewModel
{
    public class EquipmentSummaryViewModel : TorlalorViewModel
    {
        private readonly IXvdsClient xvdsClient;
        private readonly IConnectionService connectionService;
        private readonly IModuleService moduleService;
        /// <summary>
        /// Session id that the Modules list was last built for; it is compared on each appearance
        /// to decide whether to rebuild.
        /// </summary>
        private Guid sessionId;
        private RelayCommand showEquipmentDataplateCommand;
        private RelayCommand<ModuleModel> showModuleOverviewCommand;

        public EquipmentSummaryViewModel(IXvdsClient xvdsClient, IConnectionService connectionService, IModuleService moduleService)
        {
            this.xvdsClient = xvdsClient;
            this.connectionService = connectionService;
            this.moduleService = moduleService;
            Modules = new ObservableCollection<ModuleModel>();
            Title = Strings.EquipmentSummary;
        }

        public ObservableCollection<ModuleModel> Modules { get; private set; }
        public string Vin { get { return moduleService.Vin; } }
        public RelayCommand ShowEquipmentDataplateCommand { get { return showEquipmentDataplateCommand ?? (showEquipmentDataplateCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "EquipmentDataplatePageKey") return; NavigationService.NavigateTo("EquipmentDataplatePageKey"); })); } }
        /// <summary>
        /// Passes the tapped module as the navigation parameter; the guard skips navigation when
        /// the overview page is already current, so a repeated tap does not push it twice.
        /// </summary>
        public RelayCommand<ModuleModel> ShowModuleOverviewCommand { get { return showModuleOverviewCommand ?? (showModuleOverviewCommand = new RelayCommand<ModuleModel>((module) => { if (NavigationService.CurrentPageKey == "ModuleOverviewPageKey") return; NavigationService.NavigateTo("ModuleOverviewPageKey", module); })); } }

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();

            // The modules collection is shared by several pages, so it is rebuilt whenever a new session starts.
            if (sessionId != connectionService.SessionId)
            {
                sessionId = connectionService.SessionId;

                // Cleared before refilling so modules from the previous session do not remain
                // beside the new ones.
                Modules.Clear();
                // Holds the client's module collection locked while filtering and enumerating it,
                // so any other code taking the same lock cannot change it mid-loop.
                lock (xvdsClient.Modules)
                {
                    foreach (var module in xvdsClient.Modules.Where(o => o.NeedsGuiSupport))
                    {
                        var moduleModel = moduleService.GetModuleModel(module);
                        Modules.Add(moduleModel);
                    }
                }
            }
        }
    }
}
