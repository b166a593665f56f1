/*
 * Configures the MvvmCross application when the framework calls Initialize. It fills the IoC
 * container: first a scan that registers every creatable class ending in "Service" against its
 * interfaces, then explicit registrations of configuration environments, database, caching, search
 * and wrapper components. Registered components are built when first resolved. Facades and the
 * data context are instead built anew on each resolve. Initialize ends by naming AppStart, which
 * opens the extra splash screen view model. TabBarSectionMessage is a messenger payload that asks
 * for a switch to a tab section.
 */
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

using Express.Configuration;
using Express.Services;
using Express.Services.Data;
using Express.Services.Facade;
using Express.Services.Facade.Impl;
using Express.Services.Notifications;
using Express.Services.Rest.Impl;
using Express.Services.Persistence;
using Express.Services.Persistence.Impl;
using Express.Services.Support;
using Express.Services.Support.Impl;
using Express.Services.DeepLink;
using Express.ViewModels;
using Express.Services.Data.Impl;
using Express.Models.Search;
using Plugin.Fingerprint;
using Express.Interfaces;
using Express.Migrations;
using Express.Migrations.Interfaces;
using Express.Models;
using Express.Core.Services.Rest;
using Express.Services.Crashes;
using Express.Wrappers;
using Express.Services.Data.Impl.Downloader;

namespace Express
{
    public class App : MvxApplication
    {
        public static readonly string AppName = "Express";

        //registered here, get in many place
        public override void Initialize()
        {
            // Scans this application's assembly for creatable classes whose names end in "Service"
            // and registers each one as a lazy singleton under the interfaces it implements, so it
            // is only built when something first resolves it.
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            // Each environment is registered under its concrete class, not an interface. Its
            // factory resolves IPlatformProviderService only when the environment itself is first
            // resolved, so that service must be registered by then.
            Mvx.IoCProvider.RegisterSingleton(() => new UatConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));
            Mvx.IoCProvider.RegisterSingleton(() => new UatPreReleaseConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));
            Mvx.IoCProvider.RegisterSingleton(() => new DevelopmentConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));
            Mvx.IoCProvider.RegisterSingleton(() => new ProductionConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));
            Mvx.IoCProvider.RegisterSingleton(() => new ProductionStagingConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));
            Mvx.IoCProvider.RegisterSingleton(() => new TestConfigurationEnvironment(Mvx.IoCProvider.Resolve<IPlatformProviderService>()));

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISerializer, Serializer>();

            // ConfigurationService gets the key-value store plus only the Production and Test
            // environments. The other four environments are registered above but are not passed in
            // here.
            Mvx.IoCProvider.RegisterSingleton<IConfigurationService>(() => new ConfigurationService(Mvx.IoCProvider.Resolve<IKeyValueStoreService>(), Mvx.IoCProvider.Resolve<ProductionConfigurationEnvironment>(),
                Mvx.IoCProvider.Resolve<TestConfigurationEnvironment>()));

            // One shared hub, so that anything publishing a message such as TabBarSectionMessage
            // and anything subscribing to it use the same messenger instance.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPushNotificationTokenStateHolder, PushNotificationTokenStateHolder>();

            // Database stack: connection providers, initializer, main and logger database
            // services, and the context factory that JobsService uses to open read or read-write
            // contexts.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseConnectionProvider, DatabaseConnectionProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDebugDatabaseConnectionProvider, DebugDatabaseConnectionProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseInitializer, DatabaseInitializer>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseService, SQLiteDatabaseService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILoggerDatabaseService, SqLiteLoggerDatabaseService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseContextFactory, DatabaseContextFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDatabaseLoggerService, DatabaseLoggerService>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFileCache, FileCache>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRestClientFactory, HttpRestClientFactory>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeepLinkFactory, DeepLinkFactory>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INotificationFactory, NotificationFactory>();

            // A single shared cache, so that every caller adds to and waits on the same list of
            // running tasks.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRunningTasksCache, RunningTasksCache>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDataContextManager, DataContextManager>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRefreshTokenFailedHandler, RefreshTokenFailedHandler>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IVersionControlUpdateHandler, VersionControlUpdateHandler>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMigrator, Migrator>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchHandler, SearchHandler>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchResponseSorter, SearchResponseSorter>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchResponseFilter, SearchResponseFilter>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IScreenNameService, ScreenNameService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPreferences, PreferencesWrapper>();

            // Registers whatever CrossFingerprint.Current returns as a lazy singleton under that
            // returned type.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton(() => CrossFingerprint.Current);
            // RegisterType with a factory runs the factory on every resolve, so each consumer gets
            // a fresh data context created by the shared IDataContextManager.
            Mvx.IoCProvider.RegisterType(() => Mvx.IoCProvider.Resolve<IDataContextManager>().CreateDataContext());
            // Facades are registered as plain types, so a new instance is built on every resolve
            // rather than one being shared.
            Mvx.IoCProvider.RegisterType<IProfileFacade, ProfileFacade>();
            Mvx.IoCProvider.RegisterType<IAuthenticationFacade, AuthenticationFacade>();

            // Replaces the default start so that AppStart decides the first screen.
            RegisterCustomAppStart<AppStart>();
        }
    }

    /// <summary>
    /// Custom start that decides the first view model shown once the application has started.
    /// </summary>
    public class AppStart : MvxAppStart
    {
        public AppStart(IMvxApplication app, IMvxNavigationService mvxNavigationService) : base(app, mvxNavigationService)
        {
        }

        /// <summary>
        /// Ignores the hint and always navigates to ExtraSplashScreenViewModel, whatever hint the
        /// framework passes in.
        /// </summary>
        protected override System.Threading.Tasks.Task NavigateToFirstViewModel(object hint = null)
        {
            return NavigationService.Navigate<ExtraSplashScreenViewModel>();
        }
    }

    public class TabBarSectionMessage : MvxMessage
    {
        /// <summary>
        /// Explicit values 0 to 4 give each section a fixed index, which Section exposes to
        /// receivers.
        /// </summary>
        public enum TabBarSections
        {
            Search = 0,
            Track = 1,
            MyJobs = 2,
            Messages = 3,
            Profile = 4
        }

        /// <summary>
        /// popToRoot defaults to false, so a receiver only resets an already active tab when a
        /// sender asks for it.
        /// </summary>
        public TabBarSectionMessage(object sender, TabBarSections section, bool popToRoot = false)
            : base(sender)
        {
            Section = section;
            PopToRoot = popToRoot;
        }

        /// <summary>
        /// Zero-based index value of the section.
        /// </summary>
        public TabBarSections Section { get; set; }
        /// <summary>
        /// PopToRoot if the tab is already active.
        /// </summary>
        public bool PopToRoot { get; set; }
    }
}
