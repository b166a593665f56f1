using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// The Android side of AppCore: platform values, storage folders, the token kept in the app's
	/// preferences, the Bluetooth helper (004's FORA adapter) and the bits of app state the screens
	/// share. One instance, made on first use (there is no [Application] class).
	/// </summary>
	public class ApplicationCore : AppCore
	{
		const string PREFS = "galratro";
		const string PREF_TOKEN = "token";
		const string PREF_CMP_DATE_TIME = "CMP_DATE_TIME";
		const string PREF_CMP_SERIALS_NUMBER = "CMP_SERIALS_NUMBER";
		static ApplicationCore _instance;
		static Context _instanceContext;
		/// <summary>
		/// The one core of the app process (its server addresses come from GALRATRO_BASE_ADDRESS etc., see
		/// RemoteServiceRepository); a new application (a restarted process) gets a new core.
		/// </summary>
		public static ApplicationCore instance {
			get {
				if (_instance == null || _instanceContext != Application.Context) {
					_instanceContext = Application.Context;
					_instance = new ApplicationCore ();
				}
				return _instance;
			}
		}

		string _deviceId = string.Empty;
		string _deviceToken = string.Empty;
		string _version = "1.0";

		ApplicationCore ()
		{
			ImagesCache = new LruCache (4 * 1024 * 1024);
			FileHelper = new AndroidFileHelper ();
			ImageHelper = new AndroidImageHelper ();
		}

		static Context AppContext { get { return Application.Context; } }
		static ISharedPreferences Prefs { get { return AppContext.GetSharedPreferences (PREFS, FileCreationMode.Private); } }

		protected override string Version { get { return _version; } }
		protected override string Build { get { return "1"; } }
		protected override string DocumentFolder { get { return folder ("Documents"); } }
		protected override string TempFolder { get { return folder ("Temp"); } }
		protected override string Language { get { return "zh-tw"; } }
		protected override string Platform { get { return PLATFORM_ANDROID; } }
		protected override string DeviceId { get { return _deviceId; } }
		protected override string DeviceToken { get { return _deviceToken; } }

		static string folder (string name)
		{
			var path = Path.Combine (AppContext.FilesDir.AbsolutePath, name);
			Directory.CreateDirectory (path);
			return path;
		}

		protected override string Token {
			get { return Prefs.GetString (PREF_TOKEN, string.Empty); }
			set { Prefs.Edit ().PutString (PREF_TOKEN, value).Commit (); }
		}

		public override DateTime CMPDateTime {
			get { return new DateTime (Prefs.GetLong (PREF_CMP_DATE_TIME, 0)); }
			set { Prefs.Edit ().PutLong (PREF_CMP_DATE_TIME, value.Ticks).Commit (); }
		}

		public override int CMPSerialsNumber {
			get { return Prefs.GetInt (PREF_CMP_SERIALS_NUMBER, 0); }
		}

		/// <summary>
		/// The CMP token is the SHA-256 of the session token, in lower-case hex.
		/// </summary>
		protected override string CaculateCMPToken (string token)
		{
			using (var sha = System.Security.Cryptography.SHA256.Create ()) {
				var hash = sha.ComputeHash (System.Text.Encoding.UTF8.GetBytes (token ?? string.Empty));
				return string.Concat (hash.Select (b => b.ToString ("x2")));
			}
		}

		public override void EnableBluetooth ()
		{
			Android.Bluetooth.BluetoothAdapter.DefaultAdapter?.Enable ();
		}

		/// <summary>
		/// The phone's own step counter: the stand-in phone has no step sensor, so there is none.
		/// </summary>
		protected override IDeviceHelper newSoftwareStepMeterHelper ()
		{
			return null;
		}

		protected override IDeviceHelper newBTDeviceHelper ()
		{
			return new ForaBluetoothDeviceManager (new BluetoothConnect.Droid.BluetoothConnectAdapter ());
		}

		public override void initStep ()
		{
			IsNeedinitStep = "false";
		}

		#region state the screens share

		/// <summary>The article tab last chosen (DM, HTN, IHD or OTHER).</summary>
		public string ArticleKind { get; set; }

		/// <summary>Downloaded images by URL.</summary>
		public LruCache ImagesCache { get; private set; }

		/// <summary>Empty until the step meter was set up once ("false" afterwards).</summary>
		public string IsNeedinitStep { get; set; }

		/// <summary>The activity now in front.</summary>
		public Activity currActivity { get; set; }

		public void registCurrentActivity (Activity activity)
		{
			currActivity = activity;
		}

		/// <summary>
		/// Keeps this phone's id, push token and app version, and hands them to the server once a
		/// member is signed in.
		/// </summary>
		public void updateDeviceInfo (Context context, string deviceId, string token, string version)
		{
			if (!string.IsNullOrEmpty (deviceId))
				_deviceId = deviceId;
			if (!string.IsNullOrEmpty (token))
				_deviceToken = token;
			if (!string.IsNullOrEmpty (version))
				_version = version;
			if (CurrentUser != null && !string.IsNullOrEmpty (_deviceToken))
				setDeviceToken (Platform, _deviceId, _deviceToken, new AppResultHandler ());
		}

		public bool isPackageExisted (string packageName, PackageManager packageManager)
		{
			return packageManager.GetInstalledPackages (0).Any (p => p.PackageName == packageName);
		}

		/// <summary>
		/// Unbinds the Google Fit step source (the Google Fit app is gone from the phone).
		/// </summary>
		public void removeGoogleFit ()
		{
			unregistryDevice (DeviceIdentifier.GoogleFit, string.Empty, new AppResultHandler ());
		}

		#endregion
	}
}
