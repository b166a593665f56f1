/*
 * Guides the user through linking the chosen device with an external companion app. OnCreate
 * builds the intro pager and the buttons, and creates the view model when a device id is known.
 * OnStart reads any return deep link, and the link's host picks the binding or the setup stage.
 * OnResume shows the download button or the open button, depending on whether the app is
 * installed. A successful binding is registered through the view model and then chained into the
 * app's setup link, whose own return finishes the activity.
 */
using galratro.application;
using galratro.domain;
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.IO;
using Android.Gms.Iid;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using static Android.App.ActivityManager;
using static galratro.droid.OmronAdapterHelper;
using Android.Provider;
using Android.Database;
using File = Java.IO.File;

using ZXing.Mobile;

namespace galratro.droid
{
	[Activity (Name = "com.melbevik.drasanix.BindOmron",  Label = "BindOmronActivity", Icon = "@mipmap/icon")]
	public class BindOmronActivity : ActivityBase
	{
		/// <summary>
		/// Intent extra keys read by this activity; INT_DEVICE_MODEL carries a DeviceIdentifier as
		/// an int.
		/// </summary>
		public const string STR_QUERY_URL = "queryURL";
		public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
		public const string STR_DEVICE_TITLE = "DEVICE_TITLE";
		public const string STR_MODE = "MODE";

		/// <summary>
		/// Stage names that funcMachingOpenURLMode returns, based on the return link's host.
		/// </summary>
		public const string MODE_DEFAULT = "DEFAULT";
		public const string MODE_AFTER_BINDING = "AFTER_BINDING";
		public const string MODE_AFTER_SETUP = "AFTER_SETUP";

		private BindOmronViewModel model;
		private Device deviceDescribe;
		private ViewPager viewPager;
		private DeviceDescribePagerAdapter pagerAdapter;
		private PageIndicator pageIndicator;
		private TextView lblOmronDescribe;
		private Button btnDonwloadApp;
		private Button btnOpenAPP;
		/// <summary>
		/// Static so that a fresh instance opened by a return deep link, which carries no device
		/// extra, still knows which device was chosen; every instance shares it.
		/// </summary>
		private static DeviceIdentifier extraDeviceId;
		private int modelCnt = 0;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_bind_omron);
			initToolbar();
			initUI();
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Runs before OnResume each time the activity becomes visible, so a pending return
			// link is handled before the buttons are refreshed.
			flowInitFromOmronConnectCallback();
		}

		protected override void OnResume()
		{
			base.OnResume();
			updateView();
		}


		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			else {
				return base.OnOptionsItemSelected(item);
			}

		}

		private void OnClick(object sender, EventArgs e)
		{
			if (sender == btnOpenAPP)
			{
				showOmronConnectBinding();
			}
			if (sender == btnDonwloadApp)
			{
				showOmronConnectDownload();
			}
		}

		private Boolean IsOmronConnectInstalled()
		{
			string uri = "jp.co.omron.healthcare.omron_connect";
			bool installed = false;
			try
			{
				// Looking up a package that is not installed throws, so reaching the next line
				// means the app is present; any exception counts as not installed.
				PackageManager.GetPackageInfo(uri, PackageInfoFlags.Activities);
				installed = true;
			}
			catch 
			{
				installed = false;
			}
			return installed;
		}

		private void showOmronConnectDownload()
		{
			Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=jp.co.omron.healthcare.omron_connect");
			Intent intent = new Intent(Intent.ActionView, uri);
			StartActivity(intent);
		}


		private void showOmronConnectBinding() {
			// The returnUrl host is matching, which funcMachingOpenURLMode maps to
			// MODE_AFTER_BINDING. model must already exist, because the device type comes from its
			// DeviceDefine.
			string url = "omronconnect://deviceregist?appName=Health+&returnUrl=galratro://matching&residentArea=tw&deviceType=" + model.DeviceDefine.model;
			var intent = new Intent(Intent.ActionView);
			intent.SetData(Android.Net.Uri.Parse(url));
			StartActivity(intent);
		}

		private void showOmronConnectSetup(String userId, String serialId, String deviceModel) { 
			// Only the device model goes into this link; its returnUrl host uplink maps to
			// MODE_AFTER_SETUP.
			string url = "omronconnect://cooperationsetting?appName=Health+&returnUrl=galratro://uplink&residentArea=tw&deviceType=" + model.DeviceDefine.model;
			var intent = new Intent(Intent.ActionView);
			intent.SetData(Android.Net.Uri.Parse(url));
			StartActivity(intent);
		}

		void initToolbar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			var txtTitle = toolbar.FindViewById<TextView>(Resource.Id.lbl_title);
			txtTitle.Text = this.Intent.GetStringExtra(STR_DEVICE_TITLE);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		private void initUI() {
			viewPager = FindViewById<ViewPager>(Resource.Id.pager);
			pageIndicator = FindViewById<PageIndicator>(Resource.Id.indicator);
			lblOmronDescribe = FindViewById<TextView>(Resource.Id.lblOmronDescribe);
			lblOmronDescribe.Text = ApplicationCore.instance.lang("AFTER_OMRON_DOWNLOADED");
			btnDonwloadApp = FindViewById<Button>(Resource.Id.btnDonwloadApp);
			btnDonwloadApp.Text = ApplicationCore.instance.lang("DOWNLOAD_OMRON");
			btnDonwloadApp.Click += OnClick;
			btnOpenAPP = FindViewById<Button>(Resource.Id.btnOpenAPP);
			btnOpenAPP.Text = ApplicationCore.instance.lang("OPEN_OMRON_CONNECTED");
			btnOpenAPP.Click += OnClick;
			DeviceIdentifier deviceId = 0;
			// 0 means the extra is absent. Example: a launch with device 5 stores 5, and a later
			// launch without the extra reads 0 and keeps 5.
			deviceId = (DeviceIdentifier)Intent.GetIntExtra(INT_DEVICE_MODEL, 0);
			if (deviceId != 0)
				extraDeviceId = deviceId;
			if (extraDeviceId != 0) {
				Device deviceDefine = ApplicationCore.instance.AvailableDevices.FirstOrDefault((d) => d.id == extraDeviceId);
				flowInitModelWithGivenDeviceDefine(deviceDefine);
			}
		}


		private void updateView()
		{
			Boolean isOmronConencetInstalled = IsOmronConnectInstalled();
			// Only one of the two buttons is shown: download when the app is missing, open when it
			// is installed.
			if (btnDonwloadApp != null || btnOpenAPP != null)
			{
				btnDonwloadApp.Visibility = isOmronConencetInstalled ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
				btnOpenAPP.Visibility = isOmronConencetInstalled ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
			}
		}

		private void flowInitFromOmronConnectCallback()
		{
			string viewMode = string.Empty;


			// A normal launch carries no data, so only return deep links go further.
			if (this.Intent.Data == null) return;
			// 判斷進入的開起模式
			viewMode = funcMachingOpenURLMode(this.Intent);

			var queryPart = Intent.Data.Query;
			// Clears the data once it is consumed, so a later OnStart, such as after coming back
			// from the setup link, does not process the same result again.
			Intent.SetData(null);
			var core = ApplicationCore.instance;
			var results = AppCore.parseQueryPart(queryPart);

			// result is read without a presence check; the other keys fall back to an empty string
			// or UNDEFINED.
			var resultCode = results["result"];
			var userId = results.ContainsKey("userId") ? results["userId"] : string.Empty;
			var serialId = results.ContainsKey("serialId") ? results["serialId"] : string.Empty;
			var deviceModel = results.ContainsKey("deviceType") ? results["deviceType"] : "UNDEFINED";

			// The device named by the return link is used first; if none matches, the device
			// remembered in extraDeviceId is used.
			var deviceDefine = core.AvailableDevices.FirstOrDefault(d => d.model.Equals(deviceModel));
			if (deviceDefine == null)
				deviceDefine = core.AvailableDevices.FirstOrDefault(d => d.id == extraDeviceId);

			if (deviceDefine == null) { showErrorMessage("Device Define Not Found"); return; }

			if (viewMode == null)
				flowInitModelWithGivenDeviceDefine(deviceDefine);

			if (viewMode == null) { showErrorMessage("Device Define Not Found"); return; }

			if (viewMode == MODE_AFTER_BINDING)
			{
				// For binding, 0 is the only success code.
				if (!resultCode.Equals("0"))
				{
					showMessage(ApplicationCore.instance.lang("TITLE_BIND_DEVICE"), ApplicationCore.instance.lang("FAIL_TO_BIND_DEVICE"));
					return;
				}
				// The connection string is built from the serial and user ids and passed to
				// registry with the device; on success the setup link is opened next.
				var connectCode = AppCore.generateOmronConnectionString(serialId, userId);
				model.registry(deviceDefine, connectCode, new AppResultHandler {
					Success = (r) =>
					{
						showOmronConnectSetup(userId, serialId, deviceModel);
					},
					Fail = (ex) =>
					{
						showErrorMessage(ex.Message);
					}
				});
			}
			else if (viewMode == MODE_AFTER_SETUP)
			{
				// For setup, 1 is the success code, unlike binding's 0. The activity finishes from
				// the success message's callback.
				if (resultCode.Equals("1"))
				{
					showMessage(ApplicationCore.instance.lang("TITLE_BIND_DEVICE"), ApplicationCore.instance.lang("MSG_BIND_DEVICE_SUCCESSFUL"), () =>
					{
						Finish();
					});
				}
				else
				{
					showErrorMessage( ApplicationCore.instance.lang("SETUP_APP_UPLINK_FAILED")  );
				}
			}
		}

		/// <summary>
		/// Points the pager at the device, builds a new view model for the device id and registers
		/// it. It subscribes to description updates before calling getDeviceIntro, so the first
		/// update is not missed.
		/// </summary>
		private void flowInitModelWithGivenDeviceDefine(Device deviceDefine) {
			
			deviceDescribe = deviceDefine;
			pagerAdapter = new DeviceDescribePagerAdapter(this, deviceDescribe);
			viewPager.Adapter = pagerAdapter;
			viewPager.PageSelected += pageIndicator.PageSelectedHandler;

			model = new BindOmronViewModel(ApplicationCore.instance, deviceDefine.id);
			modelCnt++;
			registViewModel(model);
			model.DeviceDescribeUpdated += (b, d) =>
			{
				RunOnUiThread(() =>
				{
					//添加資料
					deviceDescribe.url = model.URL;
					deviceDescribe.intro_images = model.IntroImages;
					pagerAdapter.NotifyDataSetChanged();
					//設定indicator
					pageIndicator.Init(viewPager.Adapter.Count, 0);
					pageIndicator.Invalidate();
				});
			};
			model.getDeviceIntro();
		}

		private string funcMachingOpenURLMode(Intent tIntent)
		{
			// Any host other than matching or uplink gives MODE_DEFAULT.
			if (tIntent.Data != null && tIntent.Data.Host.Equals("matching")) return MODE_AFTER_BINDING;
			if (tIntent.Data != null && tIntent.Data.Host.Equals("uplink")) return MODE_AFTER_SETUP;
			return MODE_DEFAULT;
		}

	}
}
