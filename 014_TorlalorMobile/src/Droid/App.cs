/*
 * Sets up the Android application process. A lazily built static locator does several things on
 * first use: it maps page keys to activities in the navigation service, loads a native library,
 * registers platform services in the SimpleIoc default container, and then creates the
 * ViewModelLocator. Static properties read the installed package's version name and the package
 * file's creation time, and derive an expiry date from that time. When the application is created,
 * it registers a tracker that counts started activities to detect moves between foreground and
 * background and notifies the main activity.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Runtime;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.ViewModel;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Droid.Model;
using Java.Lang;
using Dorvodor.AutoId.Lite;
using Dorvodor.Rp1210.Mobile.Android;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using Environment = System.Environment;

namespace Torlalor.Mobile.Droid
{
	[Application]
	internal class App : Application
	{
		/// <summary>
		/// Number of days that ExpiredVersion adds to BuildDate.
		/// </summary>
		private const int High_Preview_Version = 365;

		/// <summary>
		/// Backing field for the lazy locator; while it is null, every read of ViewModelLocator
		/// runs the whole setup below again.
		/// </summary>
		private static ViewModelLocator viewModelLocator;

		public static ViewModelLocator ViewModelLocator {
			get {
				// All container registrations are made inside this branch, before the locator
				// itself is constructed.
				if (viewModelLocator == null) {
					AppCompatNavigationService navigationService = new AppCompatNavigationService();
					navigationService.Configure("SelectAdapterModelPageKey", typeof(SelectAdapterModelActivity));
					// Computed from the device API level: below 24 the XVDS client factory
					// registered further down runs at registration time; on 24 or higher SimpleIoc
					// defers it until the first resolve.
					bool createXvdsClientImmediately = (int)Build.VERSION.SdkInt < 24;
#region ActivityNames
                    // Each Configure maps a string key to the activity the navigation service
                    // starts for it; only this entry takes its key from ViewModelLocator, so
                    // navigation calls must match the other literal keys exactly.
                    navigationService.Configure(ViewModelLocator.ErrorMessageDialogPageKey, typeof(ErrorMessageActivity));
                    navigationService.Configure("ModuleDataMonitorPageKey", typeof(ModuleDataMonitorActivity));
                    navigationService.Configure("ModuleDataMonitorDetailPageKey", typeof(ModuleDataMonitorDetailActivity));
                    navigationService.Configure("ModuleDataCategoriesPageKey", typeof(ModuleDataCategoriesActivity));
                    navigationService.Configure("ModuleTripInformationPageKey", typeof(ModuleTripInformationActivity));
                    navigationService.Configure("ModuleOverviewPageKey", typeof(ModuleOverviewActivity));
                    navigationService.Configure("ModuleDataplatePageKey", typeof(ModuleDataplateActivity));
                    navigationService.Configure("ModuleDiagnosticTestsPageKey", typeof(ModuleDiagnosticTestsActivity));
                    navigationService.Configure("ModuleFaultsPageKey", typeof(ModuleFaultsActivity));
                    navigationService.Configure("ModuleFaultDetailPageKey", typeof(ModuleFaultDetailActivity));
                    navigationService.Configure("SettingsPageKey", typeof(SettingsActivity));
                    navigationService.Configure("PreconditionsPageKey", typeof(PreconditionsActivity));
                    navigationService.Configure("UpdateRequiredPageKey", typeof(UpdateRequiredActivity));
                    navigationService.Configure("DiagTestVariableArgumentPageKey", typeof(DiagTestVariableArgumentActivity));
                    navigationService.Configure("DiagTestCylinderCutoutPageKey", typeof(DiagTestCylinderCutoutActivity));
                    navigationService.Configure("ContactUsPageKey", typeof(ContactUsActivity));
                    navigationService.Configure("SplashPageKey", typeof(SplashActivity));
                    navigationService.Configure("TermsOfServicePageKey", typeof(TermsOfServiceActivity));
                    navigationService.Configure("FeaturesPageKey", typeof(FeaturesActivity));
                    navigationService.Configure("StartDiagnosticTestPageKey", typeof(StartDiagnosticTestActivity));
                    navigationService.Configure("DatalinkAdaptersPageKey", typeof(DatalinkAdaptersActivity));
                    navigationService.Configure("IntroPageKey", typeof(IntroActivity));
                    navigationService.Configure("EquipmentSummaryPageKey", typeof(EquipmentSummaryActivity));
                    navigationService.Configure("EquipmentDataplatePageKey", typeof(EquipmentDataplateActivity));
                    navigationService.Configure("ScanVehiclePageKey", typeof(ScanVehicleActivity));
                    navigationService.Configure("SelectAdapterPageKey", typeof(SelectAdapterActivity));
#endregion
                    // Loads the native library named envision into the process before any service
                    // below is registered or created.
                    JavaSystem.LoadLibrary("envision");
                    SimpleIoc.Default.Register<ILogService, LogService>();
                    SimpleIoc.Default.Register<Torlalor.Mobile.Model.IErrorDialogService, ErrorDialogService>();
                    SimpleIoc.Default.Register<IDialogService, AppCompatDialogService>();
                    // The factory returns the instance configured above, so resolving
                    // INavigationService yields the object that holds all the page keys.
                    SimpleIoc.Default.Register<INavigationService>(() => navigationService);
                    SimpleIoc.Default.Register<IRp1210, Rp1210>();
                    SimpleIoc.Default.Register<IRp1210FileSupport, Rp1210FileSupport>();
                    SimpleIoc.Default.Register<IRp1210Api, Dorvodor.Rp1210.Mobile.Android.Rp1210Api>();
                    SimpleIoc.Default.Register<IChameleon, Chameleon>();
                    SimpleIoc.Default.Register<IReportService, ReportService>();
                    SimpleIoc.Default.Register<IUserPreferences, UserPreferences>();
                    SimpleIoc.Default.Register<IDispatchOnUIThread, DispatchOnUIThread>();
	                // The client gets the path returned for SpecialFolder.Personal as its root;
	                // the trailing boolean decides whether SimpleIoc runs this factory now or on
	                // first resolve.
	                SimpleIoc.Default.Register<IXvdsClient>(() =>
	                {
	                    var root = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
	                    return new XvdsClient(new XvdsApi(), new XvdsCallbacks(), root, "XVDS_PARAMETER_PLACEHOLDER");
	                }, createXvdsClientImmediately);

                    SimpleIoc.Default.Register<IToastDialogService, ToastDialogService>();
                    SimpleIoc.Default.Register<IProgressDialogService, ProgressDialogService>();
                    SimpleIoc.Default.Register<IAlertDialogService, AlertDialogService>();
	                SimpleIoc.Default.Register<ITimer>(() => new Timer());
	                SimpleIoc.Default.Register<IPathSupport, PathSupport>();
	                SimpleIoc.Default.Register<IFileSupport, FileSupport>();
	                SimpleIoc.Default.Register<IAutoIdLite, AutoIdLite>();
                   
                    SimpleIoc.Default.Register<IApplicationService, ApplicationService>();
                    viewModelLocator = new ViewModelLocator();
				}
				return viewModelLocator;
			}
		}


		/// <summary>
		/// Reads VersionName from the PackageManager for the package of MainActivity.Instance, so
		/// that static must be set before this is read.
		/// </summary>
		public static string Version {
			get {
				var context = MainActivity.Instance;
				return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
			}
		}

		public static DateTime BuildDate
		{
		    get
		    {
                // The date is the file system creation time, in local time, of the installed
                // package file at ApplicationInfo.SourceDir, not a value stored in the build.
                var applicationInfo = Context.PackageManager.GetPackageInfo(Context.PackageName, 0)?.ApplicationInfo;
		        string packageName = applicationInfo?.PackageName;

                return File.GetCreationTime(applicationInfo.SourceDir);
            }
		}

        /// <summary>
        /// Gets the date when the version expires.
        /// </summary>
		public static DateTime ExpiredVersion
		{
			// Example: a BuildDate at day 0, noon gives an expiry at day 365, noon.
			get { return BuildDate.AddDays (High_Preview_Version); }
		}

		/// <summary>
		/// Constructor used by Xamarin.Android to wrap the Java-side Application object; ownership
		/// tells the binding how to treat the JNI handle.
		/// </summary>
		public App (IntPtr handle, JniHandleOwnership ownership)
			: base (handle, ownership)
		{
			
		}

		public override void OnCreate ()
		{
			base.OnCreate ();

			// Registered once from OnCreate, so the tracker receives lifecycle events for
			// activities started after that.
			RegisterActivityLifecycleCallbacks (new AppLifecycleTracker ());
		}


		class AppLifecycleTracker : Java.Lang.Object, IActivityLifecycleCallbacks
		{
			/// <summary>
			/// Activities started but not yet stopped; 0 means none is visible.
			/// </summary>
			int count;

			public void OnActivityCreated (Activity activity, Android.OS.Bundle savedInstanceState)
			{
			}

			public void OnActivityDestroyed (Activity activity)
			{
			}

			public void OnActivityPaused (Activity activity)
			{
			}

			public void OnActivityResumed (Activity activity)
			{
			}

			public void OnActivitySaveInstanceState (Activity activity, Android.OS.Bundle outState)
			{
			}

			public void OnActivityStarted (Activity activity)
			{
				// Example: launch starts activity A, so count is 0, ProcessContinuations runs, and
				// count becomes 1. Opening B from A starts B (count 2) before Android stops A
				// (count 1), so in-app navigation never reaches 0 and does not trigger this.
				if (count == 0) {
					if(MainActivity.Instance is TorlalorActivity context) {
						if (context != null) {
							context.ProcessContinuations ();
						}
					}
				}

				count++;
			}

			public void OnActivityStopped (Activity activity)
			{
				// Decrementing first lets the check see the count after this stop, so Stop runs
				// only when the last started activity stops.
				count--;

				if (count == 0)
				{
					var context = MainActivity.Instance as TorlalorActivity;
					if (context != null)
					{
						// app went to background
						context.Stop();
					}
				}
			}
		}
	}
}
