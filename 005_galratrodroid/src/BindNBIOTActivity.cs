/*
 * Builds the view model for the device model named in the intent (FORA_NB_IOT by default) and
 * hooks its events before any call, so every result of CheckCMP, getDeviceIntro or save is caught.
 * Tapping bind checks the typed or scanned serial with the carrier. A successful check adds the
 * device and shows its SIM figures, and a failed one shows an error. Model events refresh the list
 * and the intro pager on the UI thread. OK saves the list and closes the screen with Result.Ok, or
 * shows the error and closes anyway.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Binds a FORA NB-IoT meter by its serial number (typed, or read from its QR code): the SIM
	/// card behind it is checked with the carrier first, then the card's number, status and data are shown and the
	/// meter joins the list of bound ones (each removed by its delete button) under the model's intro; the list
	/// reaches the server on OK, as in BindAPIActivity. Two buttons open the binding and the measuring tutorials.
	/// </summary>
	[Activity(Label = "BindNBIOTActivity")]
	public class BindNBIOTActivity : ActivityBase
	{
		/// <summary>
		/// Intent extra keys: INT_DEVICE_MODEL carries a DeviceIdentifier as an int, and
		/// STR_DEVICE_TITLE is the text shown as the screen title.
		/// </summary>
		public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
		public const string STR_DEVICE_TITLE = "DEVICE_TITLE";
		/// <summary>
		/// The request code OnActivityResult matches to take the scanner's result.
		/// </summary>
		const int SCAN_REQUEST_CODE = 1;

		BindNBIOTViewModel model;
		EditText edtSerialNo;
		AppCore core;
		DeviceListAdapter listAdapter;
		/// <summary>
		/// One Device object shared with pagerAdapter; DeviceDescribeUpdated changes its url and
		/// intro_images in place, so the adapter sees the new values after a notify, without being
		/// rebuilt.
		/// </summary>
		Device deviceDescribe;
		ViewPager viewPager;
		DeviceDescribePagerAdapter pagerAdapter;
		PageIndicator pageIndicator;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			model = new BindNBIOTViewModel(core, (DeviceIdentifier)Intent.GetIntExtra(INT_DEVICE_MODEL, (int)DeviceIdentifier.FORA_NB_IOT));
			registViewModel(model);
			model.CheckCMPSuccessful += onCheckCMPSuccessful;
			model.CheckCMPFail += onCheckCMPFail;

			listAdapter = new DeviceListAdapter(this, model.DeviceList, Resource.Layout.listitem_bind_device, new DeviceListAdapter.ItemViewBinding(OnItemViewBinding));
			deviceDescribe = new Device();
			pagerAdapter = new DeviceDescribePagerAdapter(this, deviceDescribe);
			// Handlers move to the UI thread before touching views or adapters.
			model.DeviceListUpdated += (sender, e) => RunOnUiThread(() => listAdapter.NotifyDataSetChanged());
			model.DeviceDescribeUpdated += (sender, e) => RunOnUiThread(() =>
			{
				deviceDescribe.url = model.URL;
				deviceDescribe.intro_images = model.IntroImages;
				pagerAdapter.NotifyDataSetChanged();
				// Uses viewPager and pageIndicator, which are assigned further down;
				// getDeviceIntro is called only at the end of OnCreate, after both exist.
				pageIndicator.Init(viewPager.Adapter.Count, 0);
				pageIndicator.Invalidate();
			});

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
				// An empty serial stops here, before the loading indicator is shown.
				if (string.IsNullOrEmpty(edtSerialNo.Text))
				{
					showErrorMessage(core.lang("TYPE_DEVICE_SERIAL_NO_PLEASE"));
					return;
				}
				showLoading();
				// The loading indicator is hidden again by onCheckCMPSuccessful or onCheckCMPFail.
				model.CheckCMP(edtSerialNo.Text);
			};

			var listview = FindViewById<ListView>(Resource.Id.listBindDevice);
			listview.Adapter = listAdapter;
			// Inflated against the list but not attached, so AddHeaderView can add it as the
			// list's header.
			var headerView = LayoutInflater.Inflate(Resource.Layout.listitem_bind_device_descriable, listview, false);
			viewPager = headerView.FindViewById<ViewPager>(Resource.Id.viewpager);
			pageIndicator = headerView.FindViewById<PageIndicator>(Resource.Id.pageIndicator);
			viewPager.Adapter = pagerAdapter;
			viewPager.PageSelected += pageIndicator.PageSelectedHandler;
			listview.AddHeaderView(headerView);
			var footerView = LayoutInflater.Inflate(Resource.Layout.listitem_bind_device_footer, listview, false);
			// The footer's add-other-device button is hidden on this screen, leaving only the OK
			// button.
			footerView.FindViewById<Button>(Resource.Id.btn_add_other_device).Visibility = ViewStates.Gone;
			var finishBindingButton = footerView.FindViewById<Button>(Resource.Id.btn_finish_binding);
			finishBindingButton.Text = core.lang("OK");
			finishBindingButton.Click += onFinishButtonClick;
			listview.AddFooterView(footerView);

			initTutorial(Resource.Id.btnBindTutorial, "ADD_DEVICE_DESCRIPTION", AppCore.FENVELIA_NB_IOT_BINDDING_VIDEO_URL);
			initTutorial(Resource.Id.btnMeasureTutorial, "TUTORIAL_FOR_MEASURE_AND_UPDATE", AppCore.FENVELIA_NB_IOT_TOTURIAL_MEASURE_UPDATE_VIDEO_URL);

			model.getDeviceIntro();
		}

		void initTutorial(int buttonId, string titleKey, string url)
		{
			var button = FindViewById<Button>(buttonId);
			button.Text = core.lang(titleKey);
			button.Click += (sender, e) =>
			{
				var intent = new Intent(this, typeof(WebViewActivity));
				intent.PutExtra("title", core.lang(titleKey));
				intent.PutExtra("url", url);
				StartActivity(intent);
			};
		}

		void OnItemViewBinding(int position, View itemView, Device itemValue)
		{
			itemView.FindViewById<TextView>(Resource.Id.txt_sn_userclient).Text = itemValue.connect_code;
			// A recycled row is bound again, so the button keeps one handler, which removes the
			// device at the position the button is tagged with.
			var btnDelete = itemView.FindViewById<ImageButton>(Resource.Id.btnDelete);
			btnDelete.Tag = position;
			btnDelete.Click -= onDeleteButtonClick;
			btnDelete.Click += onDeleteButtonClick;
		}

		void onDeleteButtonClick(object sender, EventArgs e)
		{
			// The Tag holds the position the row was last bound at, so the delete removes whatever
			// device that row now shows.
			model.removeDevice(listAdapter[(int)((View)sender).Tag]);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// A cancelled scan or a result with no data leaves the field as it was; a scan only
			// fills the field, and binding still needs the bind button.
			if (requestCode == SCAN_REQUEST_CODE && resultCode == Result.Ok && data != null)
				edtSerialNo.Text = data.GetStringExtra("qrCode");
		}

		void onCheckCMPSuccessful(object sender, GprsUsageInfo info)
		{
			RunOnUiThread(() =>
			{
				hideLoading();
				model.addDevice(edtSerialNo.Text);
				// The last argument is the data left: an OfferFlow of 500 with a FlowUsage of 120
				// gives 380.
				showMessage(core.lang("CMP_NO_INFO"), string.Format(core.lang("REST_FLOW_COUNT_FORMAT"), info.MSISDN,
					core.lang(MSISDNData.getStatusBystatus(info.Status)), info.OfferFlow, info.FlowUsage, info.OfferFlow - info.FlowUsage));
			});
		}

		void onFinishButtonClick(object sender, EventArgs e)
		{
			showLoading();
			// On failure the exception message is looked up as a language key, and Finish is
			// handed to showErrorMessage as its follow-up action.
			model.save(new AppResultHandler
			{
				Success = result => RunOnUiThread(() => { hideLoading(); SetResult(Result.Ok); Finish(); }),
				Fail = ex => RunOnUiThread(() => { hideLoading(); showErrorMessage(core.lang(ex.Message), Finish); })
			});
		}

		void onCheckCMPFail(object sender, string message)
		{
			RunOnUiThread(() =>
			{
				hideLoading();
				// An empty message from the model falls back to the generic FAIL_TO_BIND_DEVICE
				// text.
				showErrorMessage(string.IsNullOrEmpty(message) ? core.lang("FAIL_TO_BIND_DEVICE") : message);
			});
		}
	}
}
