/*
 * Lets the user pick nearby measuring devices of the type passed in the intent, toggle which ones
 * are registered, and save that choice. A BindMeasureDeviceViewModel holds the nearby and
 * registered lists. DeviceListAdapter draws the nearby list through lvConnectedDevices_Binding,
 * inside a ListView whose header holds a pager of device intro images and whose footer holds the
 * confirm and search buttons. Model events repaint the list or refill the pager. Confirming saves
 * through the model and then closes the screen.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "BindBLEMeasureDeviceActivity")]
	public class BindBLEMeasureDeviceActivity : ActivityBase
	{
		/// <summary>
		/// Intent extra key for the device type, read as an int and cast to DeviceIdentifier; a
		/// missing extra gives 0.
		/// </summary>
		public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
		/// <summary>
		/// Intent extra key for the text shown as the toolbar title.
		/// </summary>
		public const string STR_DEVICE_TITLE = "DEVICE_TITLE";

		BindMeasureDeviceViewModel model;

		ListView lvDevices = null;
		DeviceListAdapter adapter = null;
		Button btnConfirm = null;
		Button btnRefresh = null;
		/// <summary>
		/// A single Device shared with pagerAdapter; intro updates overwrite its url and
		/// intro_images in place rather than replacing it, so the adapter keeps seeing current
		/// data.
		/// </summary>
		Device deviceDescribe = null;

		ViewPager viewPager;
		DeviceDescribePagerAdapter pagerAdapter;
		PageIndicator pageIndicator;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// 初始化ViewModel
			var DeviceType = (DeviceIdentifier)Intent.GetIntExtra(INT_DEVICE_MODEL, 0);
			model = new BindMeasureDeviceViewModel(ApplicationCore.instance, DeviceType);

			// The adapter wraps model.NearByDevices directly, so each repaint shows whatever that
			// list holds at that moment.
			adapter = new DeviceListAdapter(this, model.NearByDevices, Resource.Layout.ListRowSelectableDevice2, lvConnectedDevices_Binding);


			// 綁定Model事件
			model.DevicesUpdated += (object s, EventArgs e) =>
			{
				// Device updates only trigger NotifyDataSetChanged; the adapter binds each row it
				// hands out again.
				updateView();
			};

			model.DiscoveryStatusChanged += OnDiscoveryStatusChanged;

			deviceDescribe = new Device();

			pagerAdapter = new DeviceDescribePagerAdapter(this, deviceDescribe);

			model.DeviceDescribeUpdated += (object s, EventArgs e) =>
			{
				// The handler touches views, so it runs on the UI thread; it also uses viewPager
				// and pageIndicator, which exist only after initUI.
				RunOnUiThread(() =>
				{ 
					deviceDescribe.url = model.URL;
					deviceDescribe.intro_images = model.IntroImages;
					pagerAdapter.NotifyDataSetChanged();
					// Resets the indicator to page 0, with one dot per intro page now in the
					// pager.
					pageIndicator.Init(viewPager.Adapter.Count, 0);
					pageIndicator.Invalidate();
				});
			};

			SetContentView(Resource.Layout.BindMeasureDevice);

			initToolbar();
			initUI();

			// Requested last, after initUI has created the viewPager and pageIndicator that the
			// DeviceDescribeUpdated handler uses.
			model.getDeviceIntro();

		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			releaseUI();
		}

		void initToolbar()
		{
			Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			TextView toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbarTitle);
			toolbarTitle.Text = Intent.GetStringExtra(STR_DEVICE_TITLE);
			SetSupportActionBar(toolbar);

			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		void OnDiscoveryStatusChanged(object sender, Boolean e)
		{

		}

		void initUI()
		{
			lvDevices = FindViewById<ListView>(Resource.Id.lvDevices);

			// Header and footer are inflated against the list but not attached to it, so
			// AddHeaderView and AddFooterView can add them below.
			View headerView = this.LayoutInflater.Inflate(Resource.Layout.HeaderBindMeasureDevice, lvDevices, false);
			View footerView = this.LayoutInflater.Inflate(Resource.Layout.FooterBindMeasureDevice, lvDevices, false);

			viewPager = headerView.FindViewById<ViewPager>(Resource.Id.viewPager);
			pageIndicator = headerView.FindViewById<PageIndicator>(Resource.Id.pageIndicator);
			 
			btnConfirm = footerView.FindViewById<Button>(Resource.Id.btnSave);
			btnRefresh = footerView.FindViewById<Button>(Resource.Id.btnRefist);
			// Confirm stays disabled until the user toggles a device in the list.
			btnConfirm.Enabled = false;

			viewPager.Adapter = pagerAdapter;
			viewPager.PageSelected += pageIndicator.PageSelectedHandler;
			 
			btnConfirm.Text = ApplicationCore.instance.lang("OK");
			btnConfirm.Click += OnClick;
			btnRefresh.Text = ApplicationCore.instance.lang("SEARCH_DEVICE");
			btnRefresh.Click += OnClick;

			// The header takes list position 0, so every device row sits one position later than
			// its index in the adapter; the click handler accounts for this.
			lvDevices.AddHeaderView(headerView);
			lvDevices.AddFooterView(footerView);
			lvDevices.Adapter = adapter;

			lvDevices.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
			{
				// ListView reports -1 for the header and footer rows and the adapter's id
				// otherwise; DeviceListAdapter uses the position as the id, so tapping list
				// position 1 gives id 0, the first nearby device.
				long pos = lvDevices.GetItemIdAtPosition(e.Position);
				if (pos < 0)
				{
					return;
				}

				Device item = adapter[(int)pos];

				// Tapping toggles registration: a registered device is removed, and any other
				// device is added.
				if (model.RegistedDevices.Contains(item))
				{
					model.remove(item);
				}
				else
				{
					model.add(item);
				}
				btnConfirm.Enabled = true;
			};
		}

		/// <summary>
		/// Detaches the button handlers and drops the adapter before disposing the Java peers and
		/// clearing the fields; it runs after base.OnDestroy.
		/// </summary>
		void releaseUI()
		{
			btnConfirm.Click -= OnClick;
			btnRefresh.Click -= OnClick;

			lvDevices.Adapter = null;
			
			lvDevices.Dispose();
			lvDevices = null;
			btnConfirm.Dispose();
			btnConfirm = null;
			btnRefresh.Dispose();
			btnRefresh = null;
		}

		/// <summary>
		/// Only notifies the adapter; ListView then asks for its rows again and each one is
		/// rebound.
		/// </summary>
		void updateView()
		{
			if (adapter != null)
			{
				adapter.NotifyDataSetChanged();
			}
		}

		void OnClick(object sender, EventArgs e)
		{
			if (sender == btnConfirm)
			{
				AppCore core = ApplicationCore.instance;

				model.save(new AppResultHandler
				{
					Success = (result) =>
					{
						// With at least one registered device, a success message is shown and the
						// activity closes from its callback; with none, it closes at once.
						if (model.RegistedDevices.Count > 0)
						{
							showMessage(core.lang("TITLE_BIND_DEVICE"), core.lang("MSG_BIND_DEVICE_SUCCESSFUL"), () =>
							{
								Finish();
							});
						}
						else
						{
							Finish();

						}
					},
					Fail = (ex) =>
					{ 
						// A failed save keeps the screen open and shows the exception message.
						showErrorMessage(ex.Message);
					}
				});
			}
			else if (sender == btnRefresh)
			{
				model.refresh();
			}
		}

		/// <summary>
		/// Binder passed to DeviceListAdapter; it runs for every row handed out, including recycled
		/// ones.
		/// </summary>
		private void lvConnectedDevices_Binding(int position, View convertView, Device device)
		{
			ImageView checkStatus = convertView.FindViewById<ImageView>(Resource.Id.imgStatus);
			TextView txtUsrName = convertView.FindViewById<TextView>(Resource.Id.txtUsrName);

			txtUsrName.Text = device.name;

			bool IsSelected = model.RegistedDevices.Contains(device);
			// Invisible rather than Gone keeps the mark's space, so the row layout does not shift
			// when the selection changes.
			checkStatus.Visibility = IsSelected ? ViewStates.Visible : ViewStates.Invisible;
		}
	}
}
