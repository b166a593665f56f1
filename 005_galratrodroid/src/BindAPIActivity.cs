/*
 * Lets the user review, add and remove the bound devices for one device model, which is passed as
 * an int in the starting intent. OnCreate reads the last chosen user slot from the "cache"
 * preferences and builds a BindAPIViewModel for the model id. It then hooks the model's update
 * events to refresh the device list and the description pager, builds the views, and asks the
 * model for the device intro. The add dialog collects a serial and a user slot, and the slot
 * picker updates oldUserIndex. Finishing saves through the model with that slot and, for model id
 * 7, writes it back to preferences.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "BindCloudEquipmentActivity")]
	public class BindAPIActivity : ActivityBase
	{
		/// <summary>
		/// Intent extra keys: the int model id, which is cast to DeviceIdentifier, and the text
		/// shown as the toolbar title.
		/// </summary>
		public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
		public const string STR_DEVICE_TITLE = "DEVICE_TITLE";
		private BindAPIViewModel model;
		private DeviceListAdapter listAdapter;
		/// <summary>
		/// Shared Device: the pager adapter reads it, the description event fills its url and
		/// intro_images, and the user-slot touch handler writes its connect_code.
		/// </summary>
		private Device deviceDescribe;

		ViewPager viewPager;
		DeviceDescribePagerAdapter pagerAdapter;
		PageIndicator pageIndicator;

		private int equipmentId;

		private ISharedPreferences cache;
		/// <summary>
		/// The user slot in use, seeded from preference "ForaUserId" with default "1". It is passed
		/// to save and persisted on success for model 7.
		/// </summary>
		private string oldUserIndex;


		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			cache = GetSharedPreferences("cache", FileCreationMode.Private);
			oldUserIndex = cache.GetString("ForaUserId", "1");

			// A missing extra yields 0.
			equipmentId = this.Intent.GetIntExtra(INT_DEVICE_MODEL, 0);
			model = new BindAPIViewModel(ApplicationCore.instance, (DeviceIdentifier)equipmentId);
			registViewModel(model);

			listAdapter = new DeviceListAdapter(this, model.DeviceList, Resource.Layout.listitem_bind_device, new DeviceListAdapter.ItemViewBinding(OnItemViewBinding));

			deviceDescribe = new Device();
			pagerAdapter = new DeviceDescribePagerAdapter(this, deviceDescribe);

			// Both handlers post to the UI thread before touching adapters or views.
			model.DeviceListUpdated += (object sender, EventArgs e) =>
			{
				RunOnUiThread(() => listAdapter.NotifyDataSetChanged());
			};
			model.DeviceDescribeUpdated += (object sender, EventArgs e) =>
			{
				RunOnUiThread(() => {
					deviceDescribe.url = model.URL;
					deviceDescribe.intro_images = model.IntroImages;
					pagerAdapter.NotifyDataSetChanged();
					// Restarts the indicator with the new page count and the first page selected.
					pageIndicator.Init(viewPager.Adapter.Count, 0);
					pageIndicator.Invalidate();
				});
			};

			// getDeviceIntro runs only after initUI, so viewPager and pageIndicator are assigned
			// before the description handler dereferences them.
			SetContentView(Resource.Layout.activity_bind_equipment);
			initToolbar();

			initUI();

			model.getDeviceIntro();
		}

		private void initToolbar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			toolbar.FindViewById<TextView>(Resource.Id.mytitle).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);
			SetSupportActionBar(toolbar);
			// The title is shown in the custom mytitle view, so the action bar's own title is
			// hidden.
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The home/up button simply closes the activity.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				this.Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void initUI()
		{
			var listview = FindViewById<ListView>(Resource.Id.listBindDevice);
			listview.Adapter = listAdapter;

			// Inflated against the list but not attached, so it gets list layout params.
			// AddHeaderView then places the pager and its indicator above the rows, and the
			// indicator follows PageSelected.
			var headerView = this.LayoutInflater.Inflate(Resource.Layout.listitem_bind_device_descriable, listview, false);

			viewPager = headerView.FindViewById<ViewPager>(Resource.Id.viewpager);
			pageIndicator = headerView.FindViewById<PageIndicator>(Resource.Id.pageIndicator);

			viewPager.Adapter = pagerAdapter;
			viewPager.PageSelected += pageIndicator.PageSelectedHandler;

			listview.AddHeaderView(headerView);

			var footerView = this.LayoutInflater.Inflate(Resource.Layout.listitem_bind_device_footer, listview, false);

			var addOtherDeviceButton = footerView.FindViewById<Button>(Resource.Id.btn_add_other_device);
			var finishBindingButton = footerView.FindViewById<Button>(Resource.Id.btn_finish_binding);

			addOtherDeviceButton.Text = ApplicationCore.instance.lang("ADD_OTHER_DEVICE");
			addOtherDeviceButton.Click += onAddDeivceButtonClick;

			finishBindingButton.Text = ApplicationCore.instance.lang("OK");
			finishBindingButton.Click += onFinishButtonClick;

			listview.AddFooterView(footerView);
		}

		private void onAddDeivceButtonClick(object sender, EventArgs e)
		{
			// The dialog content is built in code as two rows, each with a fixed-width label on
			// the left and an EditText to its right. The width is in pixels.
			int labelWidth = 180;

			var belowLayout = new LinearLayout(this);
			belowLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			belowLayout.Orientation = Orientation.Vertical;

			RelativeLayout.LayoutParams rlp1 = new RelativeLayout.LayoutParams(
			  ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			RelativeLayout relativeLayout_1 = new RelativeLayout(this)
			{
				LayoutParameters = rlp1
			};
			RelativeLayout.LayoutParams labelLP = new RelativeLayout.LayoutParams(labelWidth, ViewGroup.LayoutParams.WrapContent);
			labelLP.AddRule(LayoutRules.AlignParentLeft);
			labelLP.AddRule(LayoutRules.CenterVertical);
			var label = new TextView(this)
			{
				LayoutParameters = labelLP,
				Text = ApplicationCore.instance.lang("DEVICE_SERIAL_NO"),
				Id = 999
			};
			relativeLayout_1.AddView(label);
			RelativeLayout.LayoutParams rlp2 = new RelativeLayout.LayoutParams(
			  ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			// The RightOf rule refers to the label's Id. Each label sits in its own
			// RelativeLayout, and rules resolve among that layout's children.
			rlp2.AddRule(LayoutRules.RightOf, label.Id);
			var txtSN = new EditText(this)
			{
				LayoutParameters = rlp2
			};
			relativeLayout_1.AddView(txtSN);
			belowLayout.AddView(relativeLayout_1);



			RelativeLayout.LayoutParams rlp3 = new RelativeLayout.LayoutParams(
			  ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			RelativeLayout relativeLayout_2 = new RelativeLayout(this)
			{
				LayoutParameters = rlp3
			};
			RelativeLayout.LayoutParams labelLP2 = new RelativeLayout.LayoutParams(labelWidth, ViewGroup.LayoutParams.WrapContent);
			labelLP2.AddRule(LayoutRules.AlignParentLeft);
			labelLP2.AddRule(LayoutRules.CenterVertical);
			var label2 = new TextView(this)
			{
				LayoutParameters = labelLP2,
				Text = ApplicationCore.instance.lang("USER_CLIENT"),
				Id = 999
			};
			relativeLayout_2.AddView(label2);
			RelativeLayout.LayoutParams rlp4 = new RelativeLayout.LayoutParams(
			  ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			rlp4.AddRule(LayoutRules.RightOf, label2.Id);

			var txtUser = new EditText(this)
			{
				LayoutParameters = rlp4
			};

			// Prefilled from the saved preference, not from oldUserIndex.
			var userIndex = GetSharedPreferences("cache", FileCreationMode.Private).GetString("ForaUserId", "1");
			txtUser.Text = userIndex;

			// Removing before adding keeps exactly one Touch handler on the field.
			txtUser.Touch -= TxtUser_Touch;
			txtUser.Touch += TxtUser_Touch;

			relativeLayout_2.AddView(txtUser);
			belowLayout.AddView(relativeLayout_2);

			var optDlg = new AlertDialog.Builder(this)
							   .SetTitle(ApplicationCore.instance.lang("PLEASE_ENTER_YOUR_IMSI_CODE"))
							   .SetCancelable(true)
							   .SetPositiveButton(ApplicationCore.instance.lang("OK"), new EventHandler<DialogClickEventArgs>((sender, e) =>
							   {
								   // An empty serial closes the dialog without adding anything.
								   // Otherwise the entry is sent as "serial/user", e.g. "AB12" and
								   // "3" give "AB12/3".
								   if (string.IsNullOrEmpty(txtSN.Text)) return;
								   model.addDevice(txtSN.Text + '/' + txtUser.Text);
							   }))
							   .SetNegativeButton(ApplicationCore.instance.lang("CANCEL"), new EventHandler<DialogClickEventArgs>((sender, e) =>
							   {

							   }))
							   .Create();
			optDlg.SetView(belowLayout);
			optDlg.Show();
		}

		private void TxtUser_Touch(object sender, View.TouchEventArgs e)
		{
			// Acting only on ACTION_DOWN means one touch opens one picker.
			if (e.Event.Action == MotionEventActions.Down)
			{
				var ft = this.FragmentManager.BeginTransaction();

				// Seeds the shared Device with the current slot in the same "userId=..." query
				// form that the callback parses back. The fragment is shown with Cancelable false,
				// so it must be closed through its own controls.
				deviceDescribe.connect_code = "userId=" + oldUserIndex;
				new ForaSelectUserFragment(deviceDescribe, new Action<Device>(device =>
				{
					var userId = AppCore.parseQueryPart(device.connect_code)["userId"];
					var _txtView = (EditText)sender;
					// The field always takes the picked slot, as it may have been reset to the saved
					// one; oldUserIndex changes only when a different slot is picked.
					_txtView.Text = userId;
					if (!oldUserIndex.Equals(userId))
					{
						oldUserIndex = userId;
					}
					_txtView.Touch -= TxtUser_Touch;
					_txtView.Touch += TxtUser_Touch;
				})) { Cancelable = false }.Show(ft, "fora_select_user_dialog");
			}
		}

		private void onFinishButtonClick(object sender, EventArgs e)
		{
			// On success the slot is committed synchronously for model id 7 only, and then the
			// activity closes. On failure the error is shown and the activity closes after it.
			model.save(new AppResultHandler()
			{
				Success = new AppResultHandler.SuccessDelegate((result) =>
				{
					if (equipmentId == 7)
					{
						var editor = cache.Edit();
						editor.PutString("ForaUserId", oldUserIndex);
						editor.Commit();
					}
					this.Finish();
				}),
				Fail = new AppResultHandler.FailDelegate(ex =>
				{
					showErrorMessage(ex.Message, () => this.Finish());
				}),
			}, oldUserIndex);
		}

		private void OnItemViewBinding(int position, View itemView, Device itemValue)
		{
			var sn_userClient = itemView.FindViewById<TextView>(Resource.Id.txt_sn_userclient);
			// Each row shows the device's connect_code, the "serial/user" string built by the add
			// dialog.
			sn_userClient.Text = itemValue.connect_code;

			var deleteButotn = itemView.FindViewById<ImageButton>(Resource.Id.btnDelete);
			// A recycled row is bound again, so the button keeps one handler, which removes the
			// device at the position the button is tagged with.
			deleteButotn.Tag = position;
			deleteButotn.Click -= onDeleteButtonClick;
			deleteButotn.Click += onDeleteButtonClick;
		}

		private void onDeleteButtonClick(object sender, EventArgs e)
		{
			// The button's Tag holds the row position set at bind time, and that position selects
			// the device to remove.
			model.removeDevice(listAdapter[(int)((View)sender).Tag]);
		}
	}
}
