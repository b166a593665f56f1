/*
 * Lets the user pick an adapter device from a list filled by the view model. The user can rescan
 * from the menu or by swiping down, and an error dialog appears when a scan completes with no
 * devices. The view model's Devices collection is adapted to the ListView, with GetDeviceView
 * building each row. A clicked row is mapped back by position to SelectDeviceCommand. The
 * scan-complete handler is attached only between OnResume and OnStop, and the view model's
 * confirmation callback sets an Ok result for the caller.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Model;
using Dorvodor.Rp1210.Mobile;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "SelectAdapterActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class SelectAdapterActivity : TorlalorActivity, AdapterView.IOnItemClickListener
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        public ViewModel.SelectAdapterViewModel ViewModel =>
            App.ViewModelLocator.SelectAdapterViewModel;

        public ListView DeviceList => FindViewById<ListView>(Resource.Id.device_list);
        public SwipeRefreshLayout SwipeRefreshLayout => FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
        public TextView AdapterInstructions => FindViewById<TextView>(Resource.Id.instruction_text);
        public TextView Header => FindViewById<TextView>(Resource.Id.header);

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // The footer added in OnCreate sits one past the last device, so its position fails
            // this bounds check and the click is ignored. With 3 devices, the footer is at
            // position 3, 3 > 3 is false, and no command runs.
            var deviceBeacon = ViewModel.Devices != null && ViewModel.Devices.Count > position
                ? ViewModel.Devices[position]
                : null;
            if (deviceBeacon != null)
            {
                ViewModel.SelectDeviceCommand.Execute(deviceBeacon);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.select_adapter_screen);

            // Inflated with no parent and added as non-selectable, so it shows below the rows
            // without acting as a device entry.
            View footerView = LayoutInflater.Inflate(Resource.Layout.device_list_footer, null);
            DeviceList.AddFooterView(footerView, null, false);

            _bindings.Add(this.SetBinding(() => ViewModel.Instructions, () => AdapterInstructions.Text));
            _bindings.Add(this.SetBinding(() => ViewModel.Help, () => Header.Text));
            ToolbarTitle.Text = ViewModel.Title;

            // Devices must already be non-null here; the adapter renders each item through
            // GetDeviceView.
            DeviceList.Adapter = ViewModel.Devices.GetAdapter(GetDeviceView);
            DeviceList.OnItemClickListener = this;
            SwipeRefreshLayout.Refresh += SwipeRefreshLayout_Refresh;

            // Only records Ok as the activity result; this line does not finish the activity.
            ViewModel.UserConfirmedAdapterSelection = () => { SetResult(Result.Ok); };
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.select_adapter_menu, menu);
            // With the support MenuBuilder, the optional icons are made visible in the overflow;
            // any other menu type is left as inflated.
            if (!(menu is Android.Support.V7.View.Menu.MenuBuilder builder)) return true;
            builder.SetOptionalIconsVisible(true);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Only the scan item is handled here; every other item falls through to the base
                // class.
                case Resource.Id.scan_device_menu_item:
                    ViewModel.ScanDevicesCommand.Execute(null);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnStart()
        {
            base.OnStart();

            ViewModel.ViewWillAppearCommand.Execute(null);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Removing the handler before adding it keeps repeated resumes from attaching it
            // twice, which would show the empty-result dialog twice per scan.
            ViewModel.ScanDevicesComplete -= OnScanDevicesComplete;
            ViewModel.ScanDevicesComplete += OnScanDevicesComplete;
            ViewModel.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnPause()
        {
            base.OnPause();

            ViewModel.ViewWillDisappearCommand.Execute(null);
        }

        protected override void OnStop()
        {
            base.OnStop();

            // Detached on stop, so a scan that finishes while the screen is hidden shows no
            // dialog.
            ViewModel.ScanDevicesComplete -= OnScanDevicesComplete;
            ViewModel.ViewDidDisappearCommand.Execute(null);
        }

        private View GetDeviceView(int position, DeviceBeacon deviceBeacon, View convertView)
        {
            // Reuses the recycled row when the list supplies one and inflates a new row only when
            // convertView is null.
            View view = convertView;
            if (view == null)
                view = this.LayoutInflater.Inflate(Resource.Layout.device_list_item, null);
            view.FindViewById<TextView>(Resource.Id.title).Text = deviceBeacon.DiscoveryString;
            view.FindViewById<TextView>(Resource.Id.content).Text = deviceBeacon.UniqueId;
            return view;
        }

        private void OnScanDevicesComplete(object sender, System.EventArgs e)
        {
            // An empty device list at the end of a scan is reported through the error dialog
            // service using string resources.
            if (ViewModel.Devices.Count == 0)
            {
                ServiceLocator.Current.GetInstance<IErrorDialogService>()
                    .Show(GetString(Resource.String.dialog_scan_vehicle_none_found_message),
                        GetString(Resource.String.dialog_scan_vehicle_none_found_title));
            }
        }

        private void SwipeRefreshLayout_Refresh(object sender, System.EventArgs e)
        {
            ViewModel.ScanDevicesCommand.Execute(null);
            // The spinner is hidden right after the command is executed; the list itself refreshes
            // through the Devices binding when results arrive.
            SwipeRefreshLayout.Refreshing = false;
        }
    }
}
