/*
 * Launch screen that starts Firebase and Crashlytics, passes any URL the app was opened with to
 * the core, records device details and creates the notification channel, then routes to the next
 * screen. Routing waits on SplashViewModel: OnResume subscribes to LoginChecked and calls init(),
 * OnPause unsubscribes, and LoginCheckState picks the destination activity from AppLoginState.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Firebase.Iid;
using galratro.application;
using galratro.domain;
using Android.Net;
using Android.Provider;
using Android.Support.V7.App;
namespace galratro.droid
{
	[Activity(MainLauncher = true, Label = "健康+")]
    public class SplashActivity : Activity
    {
        private AppCore core = ApplicationCore.instance;
		private SplashViewModel _model;

		protected override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);

            Firebase.FirebaseApp.InitializeApp(this);
            Fabric.Fabric.With(this, new Crashlytics.Crashlytics());
            Crashlytics.Crashlytics.HandleManagedExceptions();

            if (Intent.Data != null)
            {
                // Intent.Data is set when the app is launched with a URI; its string form goes to
                // the core.
                core.handleOpenUrl(Intent.Data.ToString());
            }

            string versionName = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            // The app version name, the Android ID and the Firebase instance token are stored on
            // the core through updateDeviceInfo.
            string deviceId = Settings.Secure.GetString(Application.BaseContext.ContentResolver, Settings.Secure.AndroidId);
            ((ApplicationCore)core).updateDeviceInfo(Application.BaseContext, deviceId, FirebaseInstanceId.Instance.Token, versionName);
            SetContentView(Resource.Layout.Splash);

            IsPlayServicesAvailable();
            CreateNotificationChannel();

			_model = new SplashViewModel(core);
		}

        void CreateNotificationChannel()
        {

            // Notification channels exist only from Android 8.0 (API 26); on earlier versions this
            // returns without creating one.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            var channel = new NotificationChannel("100", "FCM Notifications", NotificationImportance.Default)
            {
                Description = "LANBEDEX GalraTro With FCM"
            };

            var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);

            notificationManager.CreateNotificationChannel(channel);
        }

        protected override void OnResume()
		{
            base.OnResume();
            ((ApplicationCore)core).currActivity = this;

            // Subscribing here and unsubscribing in OnPause means a login result is acted on only
            // while the splash is in front; init() runs again on every resume.
            _model.LoginChecked += LoginCheckState;
            _model.init();
		}

		protected override void OnPause()
		{
            base.OnPause();
			_model.LoginChecked -= LoginCheckState;
		}

        void LoginCheckState(object sender, EventArgs e)
        {
            var intent = new Intent();
            // ClearTask with NewTask starts the target as the root of a fresh task, so the splash
            // is not left in the back stack.
            intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask | ActivityFlags.SingleTop);

            switch (_model.AppLoginState)
			{
                case LoginState.ActivationFail:
                    intent.SetClass(this, typeof(ActiveKeyActivity));
					break;
                case LoginState.PurposeNotAvailable:
                    intent.SetClass(this, typeof(SetProfileActivity));
					break;
                case LoginState.LoginSuccessful:
                    intent.SetClass(this, typeof(HomeTabActivity));
					break;
                case LoginState.Arrived:
                    intent.SetClass(this, typeof(MainActivity));
					break;
				// Any login state not listed above opens LoginActivity.
				default:
                    intent.SetClass(this, typeof(LoginActivity));
					break;
			}
            StartActivity(intent);
        }

        /// <summary>
        /// Returns whether Google Play services can be used; when the error is one the user cannot
        /// resolve, the activity is also finished.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Console.WriteLine((GoogleApiAvailability.Instance.GetErrorString(resultCode)));
                else
                {
                    Console.WriteLine("Sorry, this device is not supported");
                    Finish();
                }
                return false;
            }
            else
            {
                Console.WriteLine("Google Play Services is available.");
                return true;
            }
        }
	}
}
