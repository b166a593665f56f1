/*
 * Starts MvvmCross with Setup and App, and registers the application for its own activity
 * lifecycle callbacks, which drive the app's services. OnCreate initializes Xamarin.Essentials,
 * App Center and MvvmCross, hooks unhandled exceptions and the fingerprint activity resolver, then
 * clears cached files older than one hour. The lifecycle callbacks keep CrossCurrentActivity
 * pointing at the newest activity, and later steps branch on its type. Creating
 * ExtraSplashScreenView resolves the data context and starts analytics, Instabug and the cache
 * updater. Feature settings are refreshed on splash or TabBarView creation and whenever the first
 * activity starts. Resuming TabBarView registers the push notification token.
 */
using Android.App;
using Android.Runtime;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using System.Threading.Tasks;
using AndroidX.Core.App;
using Android.OS;
using Express.Core.Services.Data;
using Serilog;
using Plugin.CurrentActivity;
using Express.Interfaces;
using Express.Services.Data;
using Express.Services.Data.CacheUpdateHelper;
using Express.Services.Support;
using Plugin.Fingerprint;
using Android.Content;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Express.Droid.Views;
using Express.Droid.Helpers;
using Android.Gms.Common;
using Express.Core.Services.Rest;
using Express.Messages;
using Instabug = Com.Instabug.Library.Instabug;

using Android.Net;
using Java.IO;
using Com.Instabug.Library.Invocation;
using Com.Instabug.Library.UI.Onboarding;
using Express.Models.Enums;
using System;
using Express.ViewModels;
using Firebase.Iid;
using Express.Configuration;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid
{
    /// <summary>
    /// The class also implements IValidDataContextUsageEvidence, so it can pass itself to the data
    /// context as evidence.
    /// </summary>
    [Application(Debuggable = false)]
    public class MainApplication : MvxAppCompatApplication<Setup, App>, Application.IActivityLifecycleCallbacks, IValidDataContextUsageEvidence
    {
        /// <summary>
        /// This stays null until an ExtraSplashScreenView is created, and RefreshFeatureSettings
        /// does nothing while it is null.
        /// </summary>
        private IDataContext _dataContext;
        /// <summary>
        /// Counts started minus stopped activities. For example, A starts (0 to 1, refresh), B
        /// starts (1 to 2, no refresh), A stops (back to 1).
        /// </summary>
        private int RunningActivities;

        public MainApplication(IntPtr handle, JniHandleOwnership transer)
            : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Xamarin.Essentials.Platform.Init(this);
            AppCenter.Start("<app-center-app-secret>", typeof(Analytics), typeof(Crashes));
            // MvvmCross must be initialized here because ClearOldFileCache below resolves
            // IFileCache from the IoC container.
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this).EnsureInitialized();
            RegisterActivityLifecycleCallbacks(this);

            // Unhandled exceptions are reported with ExceptionLevel.CRASH through
            // BaseViewModel.ExceptionHandler.
            AppDomain.CurrentDomain.UnhandledException += UnHandledExceptionEventHandler;

            // The lambda is evaluated on each request, so it returns whichever activity is current
            // at that moment.
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            // The cutoff is the current UTC time minus one hour; called at 12:00 UTC, it clears
            // files older than 11:00 UTC.
            ClearOldFileCache();
        }

        private void UnHandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // Exception objects that are not System.Exception instances are ignored.
            if (e.ExceptionObject is Exception exception)
            {
                BaseViewModel.ExceptionHandler(exception, ExceptionLevel.CRASH, string.Empty, exception.Message);
            }
        }

        private void ClearOldFileCache()
        {
            Mvx.IoCProvider.Resolve<IFileCache>().ClearFileCacheOlderThan(DateTime.UtcNow - TimeSpan.FromHours(1));
        }

        private void RefreshFeatureSettings()
        {
            if (_dataContext != null)
            {
                Mvx.IoCProvider.Resolve<IFeatureSettingsService>().RefreshFeatureSettings(_dataContext);
            }
        }

        private void RegisterNotificationsToken()
        {
            // Token registration runs only when the current activity is TabBarView.
            if (CrossCurrentActivity.Current.Activity is TabBarView)
            {
                var logger = Mvx.IoCProvider.Resolve<ILogger>();
                if (GooglePlayServicesHelper.IsPresent(this))
                {
                    // Read before the try block; when notifications are disabled, the stored token
                    // is an empty string instead of the FCM token.
                    var areNotificationsEnabled = NotificationManagerCompat.From(this).AreNotificationsEnabled();
                    try
                    {
                        // The channel is created before the token is read.
                        CreateNotificationChannel();
                        //register with FCM through Xamarin binding library
                        string token = FirebaseInstanceId.Instance.Token;
                        logger.Information("InstanceID token: " + token);
                        Mvx.IoCProvider.Resolve<IPushNotificationTokenStateHolder>().NotificationToken = areNotificationsEnabled ? token : string.Empty;
                    }
                    catch (Exception e)
                    {
                        // Only RefreshTokenInvalidException publishes RefreshTokenFailedMessage;
                        // every caught exception is logged.
                        if (e is RefreshTokenInvalidException)
                        {
                            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RefreshTokenFailedMessage(this, true));
                        }

                        logger.Error("RegistrationIntentService", "Failed to get a registration token");
                    }
                }
                else
                {
                    logger.Error("No Google Services installed.");
                }
            }
        }

        private void CreateNotificationChannel()
        {
            // Notification channels exist only from API level 26, so older versions skip creating
            // one.
            if ((int)Build.VERSION.SdkInt < 26)
            {
                return;
            }

            var channel = new NotificationChannel(AzureNotificationsConstants.ChannelId, AzureNotificationsConstants.ChannelName, NotificationImportance.Default)
            {
                Description = AzureNotificationsConstants.ChannelDescription
            };

            (GetSystemService(NotificationService) as NotificationManager)
                .CreateNotificationChannel(channel);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Unregisters the callbacks that OnCreate registered.
            UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // The current activity is set first because each Initialize and Start step below tests
            // its type.
            CrossCurrentActivity.Current.Activity = activity;
            InitializeDataContext();
            InitializeInstabug();
            StartCacheUpdateHelperService();
        }

        private void InitializeDataContext()
        {
            // For the splash screen, the order is: resolve the data context, give it this
            // application as evidence, initialize analytics, then refresh feature settings, which
            // needs the data context to be non-null.
            if (CrossCurrentActivity.Current.Activity is ExtraSplashScreenView)
            {
                _dataContext = Mvx.IoCProvider.Resolve<IDataContext>();
                _dataContext.SetValidDataContextUsageEvidence(this);
                Mvx.IoCProvider.Resolve<IAnalyticsService>().Initialize();
                RefreshFeatureSettings();
            }
            else if (CrossCurrentActivity.Current.Activity is TabBarView)
            {
                RefreshFeatureSettings();
            }
        }

        private void InitializeInstabug()
        {
            // Any failure here is logged as a warning so that activity creation continues.
            try
            {
                if (CrossCurrentActivity.Current.Activity is ExtraSplashScreenView)
                {
                    Mvx.IoCProvider.Resolve<ILogger>().Information("Instabug initialization");
                    new Instabug.Builder(this, "<instabug-app-token>")
                        .SetInvocationEvents(InstabugInvocationEvent.None)
                        .Build();

                    Instabug.Enable();

                    Mvx.IoCProvider.Resolve<ILogger>().Information("Instabug: turning off 'Introductory Tutorial'");
                    Instabug.SetWelcomeMessageState(WelcomeMessage.State.Disabled);

                    // Attaches the database file at the configured DebugDatabasePath to Instabug
                    // reports.
                    var databaseFile = new File(Mvx.IoCProvider.Resolve<IConfigurationService>().GetCurrentConfiguration().DebugDatabasePath);
                    Instabug.AddFileAttachment(Android.Net.Uri.FromFile(databaseFile), databaseFile.Name);

                    // Reached only if every earlier Instabug step succeeded.
                    Mvx.IoCProvider.Resolve<IInstabugService>().SetInitialized();
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().Warning(e, $"Instabug failed to initialize: {e.Message}");
            }
        }

        private void StartCacheUpdateHelperService()
        {
            if (CrossCurrentActivity.Current.Activity is ExtraSplashScreenView)
            {
                Mvx.IoCProvider.Resolve<ICacheUpdateHelperService>().Start();
            }
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
            //do nothing for now
        }

        public void OnActivityResumed(Activity activity)
        {
            // Set before RegisterNotificationsToken, which checks the current activity's type.
            CrossCurrentActivity.Current.Activity = activity;
            RegisterNotificationsToken();
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public async void OnActivityStarted(Activity activity)
        {
            // The post-increment compares the old count, so only the 0 to 1 transition refreshes.
            // The activity at 385 is assigned only after the awaited updates finish.
            if (RunningActivities++ == 0)
            {
                RefreshFeatureSettings();
                await UpdateSweepstakesIfMaintenanceModeDisabled();
            }

            CrossCurrentActivity.Current.Activity = activity;
        }

        private static async Task UpdateSweepstakesIfMaintenanceModeDisabled()
        {
            // Sweepstakes are updated only when UpdateMaintenanceModeAsync returns false.
            if(!await Mvx.IoCProvider.Resolve<IMaintenanceService>().UpdateMaintenanceModeAsync())
            {
                await Mvx.IoCProvider.Resolve<ISweepstakeService>().UpdateAsync();
            }
        }

        public void OnActivityStopped(Activity activity)
        {
            RunningActivities--;
        }
    }
}
