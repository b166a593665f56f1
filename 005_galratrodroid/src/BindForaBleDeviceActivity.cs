/*
 * Shows Bluetooth devices for one device model in a list, with registered devices first and marked
 * connected, then nearby devices that are not yet registered, and lets the user stage adds and
 * removes before saving them. BindFORABLEViewModel owns the device lists and raises events, and
 * each handler hops to the UI thread before rebuilding the shared bleDevices list and notifying
 * the adapter. The list has a header with an intro pager fed by the model's URL and images, and a
 * footer with Confirm and Search buttons. Confirm is enabled only after some row action has staged
 * a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;


namespace galratro.droid
{
    [Activity(Label = "BindForaBleDeviceActivity")]
    public class BindForaBleDeviceActivity : ActivityBase
    {
        private AppCore core;

        /// <summary>
        /// Intent extra keys read in OnCreate and initToolbar; callers put the device id under the
        /// first as an int and the page title under the second as a string.
        /// </summary>
        public const string INT_DEVICE_MODEL = "DEVICE_MODEL";
        public const string STR_DEVICE_TITLE = "DEVICE_TITLE";

        private BindFORABLEViewModel model;

        private ListView lvDevices;
        private BLEDeviceListAdapter adapter;

        private Button btnConfirm;
        private Button btnRefresh;
        private Device deviceDescribe;
        private ViewPager viewPager;
        private DeviceDescribePagerAdapter pagerAdapter;
        private PageIndicator pageIndicator;

        /// <summary>
        /// Backing list shared with the list adapter; UpdateList clears and refills it in place, so
        /// the adapter shows new rows after NotifyDataSetChanged without being handed a new list.
        /// </summary>
        private IList<BLEDevice> bleDevices;

        /// <summary>
        /// Maps each row view to the device it shows now; a null value marks a view that is being
        /// rebound, and the row handlers do nothing in that case.
        /// </summary>
        private readonly Dictionary<View, BLEDevice> boundDevices = new Dictionary<View, BLEDevice>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            core = ApplicationCore.instance;

            // A missing extra reads as 0, which is then cast to DeviceIdentifier.
            var deviceModel = (DeviceIdentifier)Intent.GetIntExtra(INT_DEVICE_MODEL, 0);
            model = new BindFORABLEViewModel(core, deviceModel);
            bleDevices = new List<BLEDevice>();

            // Must exist before initUI, which sets it as the list adapter; the last argument is
            // the per-row callback that fills and wires each row view.
            adapter = new BLEDeviceListAdapter(this, bleDevices, Resource.Layout.lvConnectedDevicesView, lvConnectedDevices_Binding);

            model.DevicesUpdated += (s, e) => { updateView(); };
            model.DiscoveryStatusChanged += OnDiscoveryStatusChanged;

            deviceDescribe = new Device();
            pagerAdapter = new DeviceDescribePagerAdapter(this, deviceDescribe);
            // The handler moves to the UI thread before touching views, copies the intro URL and
            // images into the Device the pager adapter reads, and then resets the indicator to the
            // new page count with page 0 selected.
            model.DeviceDescribeUpdated += (object s, EventArgs e) =>
            {
                this.RunOnUiThread(() =>
                {
                    deviceDescribe.url = model.URL;
                    deviceDescribe.intro_images = model.IntroImages;
                    pagerAdapter.NotifyDataSetChanged();
                    pageIndicator.Init(viewPager.Adapter.Count, 0);
                    pageIndicator.Invalidate();
                });
            };

            SetContentView(Resource.Layout.lvConnectedDevices);
            initToolbar();
            initUI();

            // Called only after initUI, because the DeviceDescribeUpdated handler uses viewPager
            // and pageIndicator, and initUI assigns both.
            model.getDeviceIntro();
            EnableBluetooth();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Nearby devices are cleared on both resume and pause, so after the user returns, the
            // list holds the registered devices plus only the devices that are found again.
            model.resetNearByDevices();
            updateView();
        }

        protected override void OnPause()
        {
            base.OnPause();

            model.resetNearByDevices();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            releaseUI();
        }

        private void initToolbar()
        {
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.FindViewById<TextView>(Resource.Id.tvPageTitle).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);

            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void initUI()
        {
            lvDevices = FindViewById<ListView>(Resource.Id.lvDevices);

            // The header and footer are inflated without attaching them to the list, because
            // AddHeaderView and AddFooterView add them below.
            var headerView = LayoutInflater.Inflate(Resource.Layout.lvConnectedDevicesHeader, lvDevices, false);
            var footerView = LayoutInflater.Inflate(Resource.Layout.lvConnectedDevicesFooter, lvDevices, false);

            viewPager = headerView.FindViewById<ViewPager>(Resource.Id.viewPager);
            pageIndicator = headerView.FindViewById<PageIndicator>(Resource.Id.pageIndicator);

            btnConfirm = footerView.FindViewById<Button>(Resource.Id.btnConfirm);
            btnRefresh = footerView.FindViewById<Button>(Resource.Id.btnRefresh);



            // Confirm starts disabled; a checkbox add, a modify-button remove or a changed user
            // choice enables it.
            btnConfirm.Enabled = false;
            viewPager.Adapter = pagerAdapter;
            viewPager.PageSelected += pageIndicator.PageSelectedHandler;

            btnConfirm.Text = core.lang("OK");
            btnConfirm.Click += OnClick;

            btnRefresh.Text = core.lang("SEARCH_DEVICE");
            btnRefresh.Click += OnClick;

            lvDevices.AddHeaderView(headerView);
            lvDevices.AddFooterView(footerView);
            lvDevices.Adapter = adapter;

            lvDevices.ItemClick += (sender, e) =>
                {
                    // The header shifts adapter positions by one. With one header, a tap on the
                    // header at position 0 gives -1, and a tap on the footer at adapter.Count + 1
                    // gives adapter.Count, so both return early.
                    int position = e.Position - lvDevices.HeaderViewsCount;
                    if (position < 0 || adapter.Count <= position)
                    {
                        return;
                    }

                    var bleDevice = adapter[position];
                    // Only connected FMD_555 or FMD_556 rows react to a tap; every other row falls
                    // through to the return.
                    if (bleDevice.Instance.id == DeviceIdentifier.FMD_555 || bleDevice.Instance.id == DeviceIdentifier.FMD_556)
                    {
                        if (bleDevice.IsConnected)
                        {
                            // The old user slot is read before the dialog opens so the callback
                            // can tell whether the choice changed. Picking the same userId stages
                            // nothing and leaves Confirm as it was, but the list is refreshed
                            // either way.
                            var oldUserIndex = AppCore.parseQueryPart(bleDevice.Instance.connect_code)["userId"];

                            var ft = FragmentManager.BeginTransaction();
                            new ForaSelectUserFragment(
                                bleDevice.Instance,
                                (device) =>
                                {
                                    var userIndex = AppCore.parseQueryPart(device.connect_code)["userId"];
                                    if (!oldUserIndex.Equals(userIndex))
                                    {
                                        model.add(device);
                                        btnConfirm.Enabled = true;
                                    }
                                    updateView();
                                })
                            { Cancelable = false }.Show(ft, "fora_select_user_dialog");
                        }
                    }

                    return;



                };
        }

        private void releaseUI()
        {
            // Click handlers are removed before the views are disposed and the fields are nulled.
            // OnDiscoveryStatusChanged checks btnRefresh for null so that events arriving after
            // this point do nothing.
            btnConfirm.Click -= OnClick;
            btnRefresh.Click -= OnClick;
            lvDevices.Dispose();
            lvDevices = null;
            btnConfirm.Dispose();
            btnConfirm = null;
            btnRefresh.Dispose();
            btnRefresh = null;
            core.CleanDeviceFilter();
        }

        private void updateView()
        {
            this.RunOnUiThread(UpdateList);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (sender == btnConfirm)
            {
                model.save(new AppResultHandler()
                {
                    Success = (result) =>
                    {
                        // If at least one device is registered after the save, a bind message is
                        // shown and the activity finishes once it is dismissed. The IR20 text is
                        // used for the FORA IR20, IR40 and IR42 models. With no registered device,
                        // the activity finishes at once.
                        if (model.RegistedDevices.Count > 0)
                        {
                            showMessage(core.lang("TITLE_BIND_DEVICE"), (model.DeviceDefine.model == "FORA IR20" || model.DeviceDefine.model == "FORA IR40" || model.DeviceDefine.model == "FORA IR42") ? core.lang("MSG_BIND_FORA_IR20_SUCCESSFUL") : core.lang("MSG_BIND_FORA_DEVICE_SUCCESSFUL"), () =>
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
                        // A failed save shows the error and keeps the activity open so the user
                        // can retry.
                        showErrorMessage(ex.Message);
                    }
                });
            }

            if (sender == btnRefresh)
            {
                model.refresh();
            }
        }

        /// <summary>
        /// Stores this activity as the core's current activity just before asking the core to
        /// enable Bluetooth.
        /// </summary>
        private void EnableBluetooth()
        {
            (core as ApplicationCore).currActivity = this;
            core.EnableBluetooth();
        }

        private void OnDiscoveryStatusChanged(object sender, bool IsDiscoverying)
        {
            this.RunOnUiThread(() =>
                {
                    // Guards against a discovery event that arrives after releaseUI has cleared
                    // the button.
                    if (btnRefresh == null) return;

                    btnRefresh.Text = IsDiscoverying ? core.lang("搜尋中") : core.lang("SEARCH_DEVICE");
                });
        }

        /// <summary>
        /// Called per row with a possibly recycled view, so the CheckedChange and Click handlers
        /// are attached once per view and act on the device the view currently shows.
        /// </summary>
        private void lvConnectedDevices_Binding(View convertView, BLEDevice bleDevice)
        {
            var chkBind = convertView.FindViewById<CheckBox>(Resource.Id.chkBind);
            var btnModify = convertView.FindViewById<ImageButton>(Resource.Id.btnModify);
            var tvDevice = convertView.FindViewById<TextView>(Resource.Id.tvDevice);
            var tvUser = convertView.FindViewById<TextView>(Resource.Id.tvUser);

            var dic = AppCore.parseQueryPart(bleDevice.Instance.connect_code);

            tvDevice.Text = string.Format("{0}\n{1}", bleDevice.Instance.name, bleDevice.Instance.serialid);
            tvUser.Text = string.Format("{0} {1}", ApplicationCore.instance.lang("USER"), dic["userId"]);
            // A view seen for the first time gets its handlers attached. A recycled view keeps the
            // handlers it already has, and those handlers look up the device through boundDevices.
            bool firstBind = !boundDevices.ContainsKey(convertView);
            // The entry is set to null while Checked is set from code, so the existing
            // CheckedChange handler does not stage an add for a state the user did not pick; the
            // real device is stored right after.
            boundDevices[convertView] = null;
            chkBind.Checked = bleDevice.IsConnected;
            boundDevices[convertView] = bleDevice;

            if (firstBind)
            chkBind.CheckedChange += (sender, e) =>
                {
                    BLEDevice current;
                    if (e.IsChecked && boundDevices.TryGetValue(convertView, out current) && current != null)
                    {
                        model.add(current.Instance);
                        btnConfirm.Enabled = true;
                    }
                };

            // The modify button is shown only for connected rows, which UpdateList builds from
            // registered devices. Its click stages a removal and enables Confirm.
            btnModify.Visibility = bleDevice.IsConnected ? ViewStates.Visible : ViewStates.Gone;
            if (firstBind)
            btnModify.Click += (s, e) =>
            {
                BLEDevice current;
                if (boundDevices.TryGetValue(convertView, out current) && current != null)
                {
                    model.remove(current.Instance);
                    btnConfirm.Enabled = true;
                }
            };
        }

        private void UpdateList()
        {
            // Rebuilds the list: registered devices come first as connected, then nearby devices
            // whose udid is not among them. For example, registered udid A with nearby A and B
            // gives A as connected and B as not connected.
            bleDevices.Clear();

            foreach (var bleDevice in model.RegistedDevices)
            {
                bleDevices.Add(new BLEDevice() { Instance = bleDevice, IsConnected = true });
            }

            // This query is lazy, so it parses the registered connect codes again for each nearby
            // device that the Where clause checks.
            var connectCodes = model.RegistedDevices.Select(x => AppCore.parseQueryPart(x.connect_code)["udid"]);
            foreach (var bleDevice in model.NearByDevices.Where((n) =>
            {
                var dic = AppCore.parseQueryPart(n.connect_code);
                return !connectCodes.Contains(dic["udid"]);
            }))
            {
                bleDevices.Add(new BLEDevice() { Instance = bleDevice, IsConnected = false });
            }

            // Rows whose connect code has no userId get userId 1 written back into the device's
            // connect_code, so the row binding and the tap handler can always read it.
            foreach (var bleDevice in bleDevices)
            {
                var dic = AppCore.parseQueryPart(bleDevice.Instance.connect_code);
                if (!dic.ContainsKey("userId"))
                {
                    dic["userId"] = "1";
                    bleDevice.Instance.connect_code = AppCore.generateQueryPartString(dic);
                }
            }

            // Guards the call in case UpdateList runs before the adapter field is set.
            if (adapter != null)
                adapter.NotifyDataSetChanged();
        }
    }
}
