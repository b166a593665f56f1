/*
 * Builds the more-features tab: an avatar and nickname header, a localized menu list, two device
 * buttons, a hidden customer-service call button and a logout button in the list footer. The menu
 * titles live in lstTitle, which the fragment shares with MoreFeatureAdapter. updateListItem
 * rebuilds that list in place, and uptdateView, run on each OnResume, calls NotifyDataSetChanged.
 * A row click is routed by comparing the row's shown text with core.lang results, so the menu and
 * the routing depend on the same translation keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using System.Threading.Tasks;
using Android.Media;

using galratro.application;
using Android;
using Android.Content.PM;

namespace galratro.droid
{
    [Activity(Label = "MoreFeaturesActivity")]
    public class MoreFeaturesFragment : Android.Support.V4.App.Fragment
    {
        View view;
        View footer;

        ListView lvValues;
        ImageView btnAvatar;

        TextView txtNickName;
        TextView txtRegistryDevice;

        Button btnDeviceMeasure;
        Button btnDeviceSport;
        Button btnKnowMore;
        Button btnLogout;
        Button btnCustomerServiceCall;

        MoreFeaturesHomeViewModel model;

        List<string> lstTitle;

        AppCore core;

        MoreFeatureAdapter adapter;
        private AndroidLinkHelper helper;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            core = ApplicationCore.instance;
            model = new MoreFeaturesHomeViewModel(ApplicationCore.instance);
            lstTitle = new List<string>();
            helper = new AndroidLinkHelper(Activity);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            System.GC.Collect();
            view = inflater.Inflate(Resource.Layout.fragment_more, container, false);

            initUI();
            return view;
        }

        private void initUI()
        {
            // The titles are filled before the adapter is created so the first bind already has
            // rows.
            updateListItem();

            lvValues = view.FindViewById<ListView>(Resource.Id.lvValues);
            adapter = new MoreFeatureAdapter(Activity, lstTitle);
            lvValues.Adapter = adapter;
            lvValues.ItemClick += OnItemClick;

            // The footer holds btnLogout, so that button is looked up in footer, not in the
            // fragment layout.
            footer = Activity.LayoutInflater.Inflate(Resource.Layout.view_more_footer, null, false);
            lvValues.AddFooterView(footer);

            btnAvatar = view.FindViewById<ImageView>(Resource.Id.btnAvatar);

            txtNickName = view.FindViewById<TextView>(Resource.Id.txtNickName);

            btnDeviceMeasure = view.FindViewById<Button>(Resource.Id.btnDeviceMeasure);
            txtRegistryDevice = view.FindViewById<TextView>(Resource.Id.txtRegistryDevice);
            txtRegistryDevice.Text = core.lang("PLEASE_REGISTER_DEVICE");
            btnDeviceMeasure.Text = core.lang("USAGE_MEASUREMENT");
            btnDeviceMeasure.Click += (sender, e) =>
            {
                Activity.StartActivity(typeof(MeasureDevicesActivity));
                // Both analytics services get the button's current text as the event label, or an
                // empty string if Text is null.
                GAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, btnDeviceMeasure.Text ?? "");
                galratro.droid.Helpers.FAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, btnDeviceMeasure.Text ?? "");
            };
            btnDeviceSport = view.FindViewById<Button>(Resource.Id.btnDeviceSport);
            btnDeviceSport.Text = core.lang("USAGE_SPORT");
            btnDeviceSport.Click += (sender, e) =>
            {
                Activity.StartActivity(typeof(SportDevicesActivity));
                GAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, btnDeviceSport.Text ?? "");
                galratro.droid.Helpers.FAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, btnDeviceSport.Text ?? "");
            };
            btnKnowMore = view.FindViewById<Button>(Resource.Id.btnKnowMore);
            btnKnowMore.Text = core.lang("KNOW_MORE");
            btnKnowMore.Click += (sender, e) =>
            {
            };
            btnCustomerServiceCall = view.FindViewById<Button>(Resource.Id.btnCustomerServiceCall);
            // Invisible hides the button but keeps its layout space, unlike Gone. Its text and
            // handler are still set.
            btnCustomerServiceCall.Visibility = ViewStates.Invisible;
            btnCustomerServiceCall.Text = core.lang("CUSTOMER_SERVICE_HOTLINE");
            btnCustomerServiceCall.Click += (sender, e) =>
            {
                var permList = new List<string>();
                // Dials only when CALL_PHONE is already granted. Otherwise it requests the
                // permission with request code 5555, and this click places no call, so the user
                // has to tap again after granting.
                if (Activity.CheckCallingOrSelfPermission(Manifest.Permission.CallPhone) != (int)Permission.Granted)
                {
                    permList.Add(Manifest.Permission.CallPhone);
                }
                else
                {
                    helper.open("tel:+886200000000", null);
                }
                if (permList.Count > 0)
                {
                    ActivityCompat.RequestPermissions(Activity, permList.ToArray(), 5555);
                }
            };
            btnLogout = footer.FindViewById<Button>(Resource.Id.btnLogout);
            btnLogout.Click += (sender, e) =>
            {
                // Confirmation dialog: SetButton2 only dismisses. SetButton starts the logout and
                // then dismisses at once, without waiting for the result.
                var dialog = new AlertDialog.Builder(Activity).Create();
                dialog.SetTitle(core.lang("MSG_CHECK_LOGOUT"));
                dialog.SetButton2(core.lang("CANCEL"), (b, d) => { dialog.Dismiss(); });
                dialog.SetButton(core.lang("CONFIRM"), (b, d) =>
                {
                    model.logout(new AppResultHandler()
                    {
                        Success = delegate (object result)
                        {
                            var i = new Intent();
                            i.SetClass(Activity, typeof(LoginActivity));
                            // NewTask together with ClearTask empties the task, so LoginActivity
                            // becomes its only activity and Back cannot return to the logged-in
                            // screens. Only a Success handler is given, so a failed logout leaves
                            // the user on this tab.
                            i.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop);
                            StartActivity(i);
                        }
                    });
                    dialog.Dismiss();
                });
                dialog.Show();
            };
        }

        private void updateListItem()
        {
            lstTitle.Clear();
            lstTitle.Add(core.lang("SCANNER_QRCODE_UPLOAD"));
            lstTitle.Add(core.lang("PROFILE"));

            // Example: when IsSelf is true the list is QR upload, profile, health service, notice
            // setting and about (five rows). Otherwise RELATIONS is inserted third, giving six
            // rows.
            if (!model.IsSelf)
            {
                lstTitle.Add(core.lang("RELATIONS"));
            }
            lstTitle.Add(core.lang("HEALTH_SERVICE_CASE"));
            lstTitle.Add(core.lang("NOTICE_SETTING"));
            lstTitle.Add(core.lang("ABOUT_GALRATRO"));

        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume so the avatar, nickname and the RELATIONS row match the model's
            // current values each time the tab comes back.
            uptdateView();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnDestroyView()
        {
            // Disposes the widgets looked up in initUI before base.OnDestroyView. model, lstTitle
            // and helper are not released here.
            lvValues.Dispose();
            lvValues = null;

            btnAvatar.Dispose();
            btnAvatar = null;
            txtNickName.Dispose();
            txtNickName = null;
            btnDeviceMeasure.Dispose();
            btnDeviceMeasure = null;
            btnDeviceSport.Dispose();
            btnDeviceSport = null;
            btnKnowMore.Dispose();
            btnKnowMore = null;
            btnLogout.Dispose();
            btnLogout = null;

            base.OnDestroyView();
        }

        private void uptdateView()
        {
            loadAvatar();
            txtNickName.Text = model.NickName;
            updateListItem();
            adapter.NotifyDataSetChanged();
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The row's label text is the routing key. Each branch compares it with the translated
            // string of one menu entry, so while the translations differ a title matches at most
            // one branch.
            var title = e.View.FindViewById<TextView>(Resource.Id.lblTitle).Text;

            if (title == core.lang("PROFILE"))
            {
                Activity.StartActivity(typeof(MoreFeatureProfileActivity));
            }
            if (title == core.lang("RELATIONS"))
            {
                Activity.StartActivity(typeof(FollowRelatedActivity));
            }
            if (title == core.lang("MY_HEALTH_POINT"))
            {
                Activity.StartActivity(typeof(HealthPointActivity));
            }
            if (title == core.lang("HEALTH_SERVICE_CASE"))
            {
                Activity.StartActivity(typeof(HealthServiceActivity));
            }
            if (title == core.lang("NOTICE_SETTING"))
            {
                Activity.StartActivity(typeof(NotifySettingActivity));
            }
            if (title == core.lang("ABOUT_GALRATRO"))
            {
                Activity.StartActivity(typeof(AboutGalraTroActivity));
            }
            if (title == core.lang("SCANNER_QRCODE_UPLOAD"))
            {
                Activity.StartActivity(typeof(ScannerActivity));
            }

            // The event is logged for every row click with the title as its label, whether or not
            // a branch matched.
            GAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, title ?? "");
             galratro.droid.Helpers.FAService.GetInstance().TrackAppEvent(AppCore.GAEventCategory.MoreFeaturesClick, title ?? "");
        }

        private void loadAvatar()
        {
            // The placeholder icon is set first, so a slow download or one that returns no data
            // still leaves an image.
            btnAvatar.SetImageResource(Resource.Drawable.icon_patient);
            btnAvatar.SetScaleType(ImageView.ScaleType.CenterCrop);
            // Download and decode run on a thread-pool task, and only SetImageBitmap goes back to
            // the UI thread. The btnAvatar check covers a view destroyed in the meantime. Null or
            // empty data ends the task and keeps the placeholder.
            Task.Factory.StartNew(() =>
            {
                var webClient = new System.Net.WebClient();
                var imageBytes = webClient.DownloadData(model.Avatar);

                if (imageBytes == null || imageBytes.Length == 0) return;

                var img = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);

                Activity.RunOnUiThread(() =>
                {
                    if (btnAvatar != null)
                    {
                        btnAvatar.SetImageBitmap(img);
                    }

                    webClient.Dispose();
                    webClient = null;
                    img = null;
                });
            });
        }
    }

    //More功能自訂義相關設定
    public class MoreFeatureAdapter : BaseAdapter
    {
        AppCore core;

        Activity _context;
        List<string> values;

        public MoreFeatureAdapter(Activity context, List<string> values)
        {
            this.values = values;
            _context = context;
            core = ApplicationCore.instance;
        }

        /// <summary>
        /// Count follows the shared list, so rows added by updateListItem appear after
        /// NotifyDataSetChanged.
        /// </summary>
        public override int Count
        {
            get { return values.Count; }
        }

        /// <summary>
        /// Items are identified by position only. The titles themselves are read from values in
        /// GetView.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each call inflates a new row and does not use convertView. The QR upload entry shows
            // its icon and a distinct title color. Other rows get black text, and their icon is
            // Gone so it takes no space.
            var view = _context.LayoutInflater.Inflate(Resource.Layout.item_more, null);

            var iconView = view.FindViewById<ImageView>(Resource.Id.imgIcon);
            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = values[position];
            Color c = Color.ParseColor(values[position] == core.lang("SCANNER_QRCODE_UPLOAD") ? "#00A499" : "#000000");
            lblTitle.SetTextColor(c);
            iconView.Visibility = values[position].Equals(core.lang("SCANNER_QRCODE_UPLOAD")) ? ViewStates.Visible : ViewStates.Gone;

            return view;
        }
    }
}
