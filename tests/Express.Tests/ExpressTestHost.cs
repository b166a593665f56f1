using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Migrations.Interfaces;
using Express.Services;
using Express.Services.ContextualHelp;
using Express.Services.Persistence;
using Express.Services.Support;
using Express.Services.Synchronization;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Core;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Express.Tests
{
    /// <summary>
    /// Starts the Express core the way the Android app does (App.Initialize through the MvvmCross
    /// setup, the platform services registered afterwards, the migrations run), against the local
    /// ExpressServer stand-in, with the views replaced by a presenter that records what is shown.
    /// </summary>
    public sealed class ExpressTestHost : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "express-tests", Guid.NewGuid().ToString("N"));

        public ExpressServer.ExpressServer Server { get; }
        public ExpressServer.ExpressStore Store => Server.Store;
        public TestPresenter Presenter { get; } = new TestPresenter();
        public TestPlatformProviderService Platform { get; }
        public TestSecureStoreService SecureStore { get; } = new TestSecureStoreService();
        public TestKeyValueStoreService KeyValueStore { get; } = new TestKeyValueStoreService();
        public TestTextShareService Shares { get; } = new TestTextShareService();
        /// <summary>Every log event of the app, as text.</summary>
        public TestLogSink Log { get; } = new TestLogSink();

        public TestProcessHUDService Hud => (TestProcessHUDService)Mvx.IoCProvider.Resolve<IProcessHUDService>();

        public ExpressTestHost(Action<ExpressServer.ExpressStore> seed = null)
        {
            Server = new ExpressServer.ExpressServer();
            seed?.Invoke(Server.Store);
            Server.Start();
            ApiAddressSetting.BaseWebApiAddress = Server.BaseAddress;
            Platform = new TestPlatformProviderService(_root);

            Xamarin.Essentials.EssentialsHost.Reset();
            MvxSingleton.ClearAllSingletons();
            var setup = new TestSetup(this);
            setup.InitializePrimary();
            setup.InitializeSecondary();
            Mvx.IoCProvider.Resolve<IMigrator>().ExecuteMigrationsAsync().GetAwaiter().GetResult();
        }

        public T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

        /// <summary>Signs the seeded user in through the app's authentication facade.</summary>
        public async Task SignInAsync(string user = Seeds.User, string password = Seeds.Password)
        {
            var facade = Resolve<Express.Services.Facade.IAuthenticationFacade>();
            facade.DataContext = DataContext();
            var response = await facade.SignIn(user, password);
            Assert.True(response.Succeed, response.Error?.Message);
        }

        /// <summary>A data context as a view model gets one (the test stands in as its user).</summary>
        public Express.Core.Services.Data.IDataContext DataContext()
        {
            var dataContext = Resolve<Express.Core.Services.Data.IDataContext>();
            dataContext.SetValidDataContextUsageEvidence(new Evidence());
            return dataContext;
        }

        /// <summary>Runs the app's start (AppStart) and waits until the first screen is shown.</summary>
        public async Task StartAsync()
        {
            await Resolve<IMvxAppStart>().StartAsync();
        }

        public static async Task WaitUntil(Func<bool> condition, int timeoutMs = 30000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException("The condition did not come true in time.");
                }

                await Task.Delay(20);
            }
        }

        /// <summary>
        /// Loads a view model the way a tab page or fragment of the app does and puts it on screen.
        /// </summary>
        public T LoadAndShow<T>(Action<T> viewCreated = null) where T : class, IMvxViewModel
        {
            var viewModel = Express.Extensions.MvxExtensions.LoadViewModel<T>(Resolve<IMvxViewModelLoader>());
            viewCreated?.Invoke(viewModel);
            Presenter.Show(new MvxViewModelInstanceRequest(viewModel)).GetAwaiter().GetResult();
            return viewModel;
        }

        /// <summary>Awaits the task, failing with the app's log if it takes longer than the timeout.</summary>
        public async Task Within(Task task, int timeoutMs = 15000)
        {
            if (await Task.WhenAny(task, Task.Delay(timeoutMs)) != task)
            {
                throw new TimeoutException("The task did not finish in time. Shown: "
                    + string.Join(", ", Presenter.History.Select(v => v.GetType().Name)) + "\nLog:\n" + LogTail());
            }

            await task;
        }

        public string LogTail(int lines = 40)
            => string.Join("\n", Log.Lines.Where(l => !l.StartsWith("Debug")).Reverse().Take(lines).Reverse());

        /// <summary>Waits until a view model of the given type has been shown and returns the last one.</summary>
        public async Task<T> WaitFor<T>(int timeoutMs = 30000) where T : class
        {
            try
            {
                await WaitUntil(() => Presenter.History.OfType<T>().Any(), timeoutMs);
            }
            catch (TimeoutException)
            {
                throw new TimeoutException($"{typeof(T).Name} was not shown. Shown: "
                    + string.Join(", ", Presenter.History.Select(v => v.GetType().Name)) + "\nLog:\n" + LogTail());
            }

            return Presenter.History.OfType<T>().Last();
        }

        private class Evidence : IValidDataContextUsageEvidence
        {
        }

        public void Dispose()
        {
            Server.Dispose();
            MvxSingleton.ClearAllSingletons();
            try { Directory.Delete(_root, true); } catch (Exception) { }
        }

        private class TestSetup : MvxSetup
        {
            private readonly ExpressTestHost _host;

            public TestSetup(ExpressTestHost host) => _host = host;

            protected override IMvxApplication CreateApp() => new App();

            protected override IMvxViewDispatcher CreateViewDispatcher() => new MvxViewDispatcher(_host.Presenter);

            /// <summary>
            /// What 016's Setup.InitializeLastChance and CreateViewPresenter register, with the test
            /// stand-ins of the Android parts.
            /// </summary>
            protected override void InitializeLastChance()
            {
                var ioc = Mvx.IoCProvider;
                ioc.RegisterSingleton<ILogger>(() => new LoggerConfiguration()
                    .MinimumLevel.Verbose()
                    .WriteTo.Sink(_host.Log)
                    .WriteTo.Logger(lc => lc.WriteTo.SQLite(ioc.Resolve<IDatabaseLoggerService>()))
                    .CreateLogger());
                ioc.RegisterSingleton<IPresenterHelper>(_host.Presenter);
                ioc.RegisterSingleton<IPlatformProviderService>(_host.Platform);
                ioc.RegisterSingleton<ISecureStoreService>(_host.SecureStore);
                ioc.RegisterSingleton<IKeyValueStoreService>(_host.KeyValueStore);
                ioc.LazyConstructAndRegisterSingleton<IDatabaseConnectionFactory, TestDatabaseConnectionFactory>();
                ioc.LazyConstructAndRegisterSingleton<IDebugDatabaseConnectionFactory, TestDebugDatabaseConnectionFactory>();
                ioc.LazyConstructAndRegisterSingleton<IMigrationAssemblyProvider, TestMigrationAssemblyProvider>();
                ioc.LazyConstructAndRegisterSingleton<IProcessHUDService, TestProcessHUDService>();
                ioc.LazyConstructAndRegisterSingleton<IPermissionsService, TestPermissionsService>();
                ioc.LazyConstructAndRegisterSingleton<ILocationService, TestLocationService>();

                // Android services the jobs here do not depend on: they do nothing.
                ioc.RegisterSingleton(NothingService.Create<IClockInWithGeoFencingService>());
                ioc.RegisterSingleton(NothingService.Create<IConnectionRecognitionService>());
                ioc.RegisterSingleton(NothingService.Create<IContactService>());
                ioc.RegisterSingleton(NothingService.Create<IContextualHelpPresenter>());
                ioc.RegisterSingleton(NothingService.Create<IDeepLinkingNavigationService>());
                ioc.RegisterSingleton(NothingService.Create<IDeviceSettingsService>());
                ioc.RegisterSingleton(NothingService.Create<IFirebaseAnalyticsService>());
                ioc.RegisterSingleton(NothingService.Create<IInstabugService>());
                ioc.RegisterSingleton(NothingService.Create<IMapNavigationService>());
                ioc.RegisterSingleton(NothingService.Create<INativeAppService>());
                ioc.RegisterSingleton(NothingService.Create<INotificationService>());
                ioc.RegisterSingleton(NothingService.Create<ISynchronizationBarService>());
                ioc.RegisterSingleton<ITextShareService>(_host.Shares);
                ioc.RegisterSingleton(NothingService.Create<IUserAgentService>());
            }
        }
    }

    public class TestLogSink : Serilog.Core.ILogEventSink
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public void Emit(Serilog.Events.LogEvent logEvent)
            => Lines.Enqueue($"{logEvent.Level}: {logEvent.RenderMessage()} {logEvent.Exception}");
    }

    /// <summary>
    /// Plays the part of the views: a shown view model is created, appears and is activated (as
    /// the Android activities and fragments do); closing destroys it.
    /// </summary>
    public class TestPresenter : IMvxViewPresenter, IPresenterHelper
    {
        private readonly object _lock = new object();
        private readonly List<IMvxViewModel> _shown = new List<IMvxViewModel>();

        private readonly List<IMvxViewModel> _history = new List<IMvxViewModel>();

        /// <summary>The view models on screen now, the last one on top.</summary>
        public IReadOnlyList<IMvxViewModel> Shown { get { lock (_lock) return _shown.ToList(); } }

        /// <summary>Every view model shown so far, in order, closed ones included.</summary>
        public IReadOnlyList<IMvxViewModel> History { get { lock (_lock) return _history.ToList(); } }

        public IMvxViewModel Top { get { lock (_lock) return _shown.LastOrDefault(); } }

        public Task<bool> Show(MvxViewModelRequest request)
        {
            if (!(request is MvxViewModelInstanceRequest instanceRequest) || instanceRequest.ViewModelInstance == null)
            {
                return Task.FromResult(false);
            }

            var viewModel = instanceRequest.ViewModelInstance;
            var previous = Top as BaseViewModel;
            lock (_lock)
            {
                _shown.Add(viewModel);
                _history.Add(viewModel);
            }
            previous?.OnDeactivated();
            viewModel.ViewCreated();
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
            (viewModel as BaseViewModel)?.OnActivated();
            return Task.FromResult(true);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return hint is MvxClosePresentationHint close ? Close(close.ViewModelToClose) : Task.FromResult(false);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            bool removed;
            lock (_lock) removed = _shown.Remove(viewModel);
            if (!removed)
            {
                return Task.FromResult(false);
            }

            viewModel.ViewDisappearing();
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy(true);
            (Top as BaseViewModel)?.OnActivated();
            return Task.FromResult(true);
        }

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
        {
        }

        public void CloseModalFlow()
        {
        }

        public bool IsInSecuredFlow() => false;

        public BaseViewModel GetCurrentPresentedViewModel(BaseViewModel source, IMvxBundle bundle) => Top as BaseViewModel ?? source;
    }
}
