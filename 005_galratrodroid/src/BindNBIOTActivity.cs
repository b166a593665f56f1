using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Binds a FORA NB-IoT meter by its serial number (typed, or read from its QR code): the SIM
	/// card behind it is checked with the carrier first, then the device is saved.
	/// </summary>
	[Activity(Label = "BindNBIOTActivity")]
	public class BindNBIOTActivity : ActivityBase
	{
		public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
		public const string STR_DEVICE_TITLE = "DEVICE_TITLE";
		const int SCAN_REQUEST_CODE = 1;

		BindNBIOTViewModel model;
		EditText edtSerialNo;
		AppCore core;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			model = new BindNBIOTViewModel(core, (DeviceIdentifier)Intent.GetIntExtra(INT_DEVICE_MODEL, (int)DeviceIdentifier.FORA_NB_IOT));
			registViewModel(model);
			model.CheckCMPSuccessful += onCheckCMPSuccessful;
			model.CheckCMPFail += onCheckCMPFail;

			SetContentView(Resource.Layout.activity_bind_nbiot);
			FindViewById<TextView>(Resource.Id.title).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);
			edtSerialNo = FindViewById<EditText>(Resource.Id.edtSerialNo);

			FindViewById<Button>(Resource.Id.btnScan).Text = core.lang("SCAN_DEVICE_BY_QRCODE");
			FindViewById<Button>(Resource.Id.btnScan).Click += (sender, e) =>
			{
				var intent = new Intent(this, typeof(ScannerActivity));
				intent.PutExtra("Source", "BindNBIOTActivity");
				StartActivityForResult(intent, SCAN_REQUEST_CODE);
			};
			var btnBind = FindViewById<Button>(Resource.Id.btnBind);
			btnBind.Text = core.lang("BINDING");
			btnBind.Click += (sender, e) =>
			{
				if (string.IsNullOrEmpty(edtSerialNo.Text))
				{
					showErrorMessage(core.lang("TYPE_DEVICE_SERIAL_NO_PLEASE"));
					return;
				}
				showLoading();
				model.CheckCMP(edtSerialNo.Text);
			};
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == SCAN_REQUEST_CODE && resultCode == Result.Ok && data != null)
				edtSerialNo.Text = data.GetStringExtra("qrCode");
		}

		void onCheckCMPSuccessful(object sender, GprsUsageInfo info)
		{
			model.addDevice(edtSerialNo.Text);
			model.save(new AppResultHandler
			{
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message)); })
			});
		}

		void onCheckCMPFail(object sender, string message)
		{
			RunOnUiThread(() =>
			{
				hideLoading();
				showErrorMessage(string.IsNullOrEmpty(message) ? core.lang("FAIL_TO_BIND_DEVICE") : message);
			});
		}
	}
}
