/*
 * Runs a reading transfer through an external companion app for the device selected on the
 * measurement history screen. It finds that device among the user's connected devices and takes
 * its serial from the stored connect code. It may open the app's transfer link. When the app
 * returns through the transfer link, it parses the query and syncs through the view model. Every
 * path ends with Finish.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using System;
using System.Linq;
using System.Threading;


namespace galratro.droid
{
	[Activity(Name = "com.melbevik.drasanix.OmronTransfer", Label = "OmronTransferActivity")]
	public class OmronTransferActivity : ActivityBase
	{
		private string serialID;
		private OmronTransferViewModel model;
		private AppCore core;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			model = new OmronTransferViewModel(core, new OmronAdapterHelper(core.CurrentUser));
			registViewModel(model);
			var deviceId = MeasureValueHistoryActivity<BloodPressure>.deviceId;
		}

		protected override void OnStart()
		{
			base.OnStart();
			flowInitFromOmronConnectCallback();
		}

		private void flowInitFromOmronConnectCallback()
		{
			var intent = Intent;

			// With this extra present, a device id that is not among the connected devices ends
			// the activity at once.
			if (intent.GetStringExtra("omronDeviceIdentifier") != null)
			{
				var omronDeviceIdentifier = MeasureValueHistoryActivity<BloodPressure>.deviceId;
				var device = core.ConnectedDevices.FirstOrDefault(d => d.id.ToString().Equals(omronDeviceIdentifier));
				if (device == null)
				{
					Finish();
					return;
				}
			}
			var currentDevice = core.ConnectedDevices.FirstOrDefault(d => d.id.ToString().Equals(MeasureValueHistoryActivity<BloodPressure>.deviceId));
			if (currentDevice == null)
			{
				Finish();
				return;
			}
			// The device was found among the connected devices just above, so the connect code
			// lookup has a match.
			serialID = GetSerialID(MeasureValueHistoryActivity<BloodPressure>.deviceId);
			if (intent.GetBooleanExtra("hasNotStartTarnsfer", false))
			{
				StartTransfer();
			}
			// A launch that is not a deep link stops here, after any transfer was started.
			if (string.IsNullOrEmpty(intent.Scheme))
			{
				Finish();
				return;
			}

			if (intent.Data == null || intent.Data.Host != "transfer")
			{
				showErrorMessage(core.lang("FAIL_TO_BIND_DEVICE"));
				Finish();
				return;
			}
			var result = intent.Data.GetQueryParameter("result");

			var info = new OmronBindingDevice
			{
				result = result
			};
			// 0 is the only success result from the app.
			if (!info.result.Equals("0"))
			{
				showErrorMessage(core.lang("FAIL_TO_BIND_DEVICE"));
				Finish();
				return;
			}
			// Adds the serial when the return link lacks one, so initHelper always gets a
			// serialId. For example, ...?result=0 becomes ...?result=0&serialId= followed by the
			// serial.
			var url = Intent.Data.ToString();
			sync(new Uri(url + (!url.Contains("serialId") ? ("&serialId=" + serialID) : string.Empty)));
		}

		private string GetSerialID(string omronDeviceIdentifier)
		{
			var userConnectedDevices = ApplicationCore.instance.ConnectedDevices;
			// Takes the first &-separated part of the connect code and returns the text after its
			// first =. For a=1&b=2 that is 1.
			var connectCode = userConnectedDevices.FirstOrDefault(d => d.id.ToString().Equals(omronDeviceIdentifier)).connect_code;
			var items = connectCode.Split('&');
			var keyvalueSN = items[0].Split('=');
			return keyvalueSN[1];
		}

		private void StartTransfer()
		{
			// 由OMRON Connect App處理後返回
			ApplicationCore.instance.log("OmronTransferActivity.StartTransfer " + serialID, "Device");
			// The return host transfer is the only one the callback handler accepts.
			var url = "omronconnect://transfer?appName=Health+&returnUrl=galratro://transfer&serialId=" + serialID;
			var intent = new Intent(Intent.ActionView);
			intent.SetData(Android.Net.Uri.Parse(url));
			StartActivityForResult(intent, 0);
		}


		private void sync(Uri url)
		{
			var results = AppCore.parseQueryPart(url.Query);
			// The helper gets the parsed query before query runs; both outcomes hide the loader
			// and close the activity.
			model.initHelper(results);
			var resetEvent = new AutoResetEvent(false);
			showLoading();
			model.query(new AppResultHandler
			{
				Success = (result) =>
				{
					hideLoading();
					Finish();
				},
				Fail = (ex) =>
				{
					hideLoading();
					showErrorMessage(ex.Message);
					Finish();
				},
			});
		}


	}
}
