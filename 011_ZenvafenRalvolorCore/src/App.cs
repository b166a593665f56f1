using Zenvafen.Ralvolor.Core.DataModel;
using Zenvafen.Ralvolor.Core.Helpers;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.Services;
using Zenvafen.Ralvolor.Core.StateMachine;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core
{
    /// <summary>
    /// Core application created by the platform Setup. Needs the File and ResourceLoader plugins
    /// and the platform's IBleAdapter to be registered before Initialize runs.
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            var fileStore = Mvx.Resolve<IMvxFileStore>();
            Localizer.Initialize(fileStore, Mvx.Resolve<IMvxResourceLoader>());
            CsvFileGenerateHelper.Init(fileStore);

            Mvx.RegisterSingleton<IStateMachine>(new StateMachine.StateMachine());
            Mvx.RegisterSingleton<IDataModel>(new BluetoothDataModelFactory().CreateDataModel());
            // The management service listens to the state machine from its constructor, so it is
            // created first; the connection service then starts its first scan at start-up.
            Mvx.RegisterSingleton<IManagementService>(Mvx.IocConstruct<ManagementService>());
            Mvx.RegisterSingleton<IConnectionService>(Mvx.IocConstruct<ConnectionService>());

            RegisterAppStart(new AppStart());
        }
    }
}
