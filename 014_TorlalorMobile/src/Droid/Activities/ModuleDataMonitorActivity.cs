/*
 * Shows a live list of datapoints for one category, each row with description, units, current
 * value, minimum and maximum. The category comes from the starting intent in OnCreate, and
 * GetDatapointAdapter fills each row. The view model's ValueChanged event redraws only the one
 * visible row whose datapoint changed, not the whole list. Lifecycle callbacks pair the view
 * model's appear and disappear commands with subscribing and unsubscribing ValueChanged. The
 * paused flag keeps OnResume and OnStart from both subscribing the handler.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;
using Android.Content.PM;
using GalaSoft.MvvmLight.Command;
using Android.Views;
using Android.Support.V7.View.Menu;
using Android.Graphics;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ModuleDataMonitorActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    class ModuleDataMonitorActivity : TorlalorActivity
    {
        /// <summary>
        /// The tapped row position indexes Datapoints directly, which relies on the list rows being
        /// in the collection's order; the view model's command then handles the selection.
        /// </summary>
        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var model = DataMonitorViewModel.Datapoints[e.Position];
            DataMonitorViewModel.DatapointSelectedCommand.Execute(model);
        }

        // Handles a ValueChanged event on the view model, either because the property changed or because
        // it was explicitly raised
        private void Vm_ValueChanged(object sender, Torlalor.Mobile.Model.DatapointModel e)
        {
            // Find the index of the model that was changed
            var dataIndex = DataMonitorViewModel.Datapoints.IndexOf(e);

            // Find the range of visible items in the list
            var firstListItemPosition = DatapointList.FirstVisiblePosition;
            var lastListItemPosition = DatapointList.LastVisiblePosition;

            // Check whether the index is within range
            if (dataIndex < firstListItemPosition || dataIndex > lastListItemPosition)
            {
                // It is not here (It may be above or below the range).
                // This event will only update individual list cells, not the whole list.
                return;
            }

            // Get the child view in the list (The index is relative to the first visible index, not
            // the total list count).
            var listIndex = dataIndex - firstListItemPosition;
            // Example: with rows 10 to 15 on screen and dataIndex 12, the child is at 2. A
            // datapoint not found gives -1, which is below any first visible position and already
            // returned above.
            var childView = DatapointList.GetChildAt(listIndex);
            // Passing the existing row as convertView makes GetView refill that same view in
            // place, so its return value is not needed.
            if (childView != null)
            {
                ((BaseAdapter)this.DatapointList.Adapter).GetView(dataIndex, childView, DatapointList);
            }

            return;
        }

        /// <summary>
        /// Gives the TorlalorActivity base class this screen's view model.
        /// </summary>
        public override ViewModel.TorlalorViewModel BaseViewModel
        {
            get
            {
                return DataMonitorViewModel;
            }
        }

        public ModuleDataMonitorViewModel DataMonitorViewModel
        {
            get { return App.ViewModelLocator.ModuleDataMonitorViewModel; }
        }

        /// <summary>
        /// True only between OnPause and the next OnResume or OnStop, meaning the handler was
        /// removed by a pause that no stop followed.
        /// </summary>
        private bool paused;

        /// <summary>
        /// Looked up on every access rather than cached.
        /// </summary>
        public ListView DatapointList
        {
            get { return FindViewById<ListView>(Resource.Id.listView); }
        }

        public TextView DescriptionText
        {
            get { return FindViewById<TextView>(Resource.Id.txtCategory); }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.monitor_options, menu);
            // Icons in an overflow menu are hidden by default on MenuBuilder; this shows them, and
            // returning true lets the menu appear.
            if (menu is MenuBuilder m)
            {
                m.SetOptionalIconsVisible(true);
            }
            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.monitor);
            // Category must be assigned before the header reads its Description a few lines below.
            DataMonitorViewModel.Category = this.Intent.GetAndRemoveParameter<Torlalor.Mobile.Model.CategoryModel>();

            this.TxtTitle.Text = this.DataMonitorViewModel.Title;
            this.TxtVin.Text = this.DataMonitorViewModel.Vin;
            this.DescriptionText.Text = this.DataMonitorViewModel.Category.Description;
            this.ImgCategory.SetImageResource(Resource.Drawable.i_Category);

            // Attached once per creation, unlike ValueChanged, which follows the start and pause
            // cycle.
            DatapointList.ItemClick += ListView_ItemClick;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // After a pause without a stop, what OnPause released is taken up again here (OnStart
            // does it after a stop).
            if (this.paused)
            {
                this.paused = false;
                this.DataMonitorViewModel.ViewWillAppearCommand.Execute(null);
                this.DataMonitorViewModel.ValueChanged += Vm_ValueChanged;
            }
            // Runs on every resume, including the first one after OnStart.
            this.DataMonitorViewModel.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnStart()
        {
            base.OnStart();
            this.DataMonitorViewModel.ViewWillAppearCommand.Execute(null);
            // On the M and N SDK levels no adapter is assigned here; on the others a fresh adapter
            // over Datapoints is set on each start, with GetDatapointAdapter filling each row.
            if (Android.OS.Build.VERSION.SdkInt != Android.OS.BuildVersionCodes.M && Android.OS.Build.VERSION.SdkInt != Android.OS.BuildVersionCodes.N)
            {
                DatapointList.Adapter = DataMonitorViewModel.Datapoints.GetAdapter(GetDatapointAdapter);
            }
            // Example: on first launch OnStart subscribes here and OnResume, seeing paused false,
            // does not subscribe again.
            this.DataMonitorViewModel.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnPause()
        {
            base.OnPause();
            this.DataMonitorViewModel.ViewWillDisappearCommand.Execute(null);
            // With the handler removed, no row is redrawn while the screen is not in the
            // foreground.
            this.DataMonitorViewModel.ValueChanged -= Vm_ValueChanged;
            this.paused = true;

        }

        protected override void OnStop()
        {
            base.OnStop();
            // Leaves re-subscribing to OnStart: pause, stop, start, resume subscribes once in
            // OnStart, and OnResume then skips.
            this.paused = false;
            this.DataMonitorViewModel.ViewDidDisappearCommand.Execute(null);
        }

        private View GetDatapointAdapter(int position, Torlalor.Mobile.Model.DatapointModel datapointModel, View convertView)
        {
            if (convertView == null)
            {
                // Inflation happens only when the list has no row to recycle.
                convertView = LayoutInflater.Inflate(Resource.Layout.listRow, null);
            }

            var description = convertView.FindViewById<TextView>(Resource.Id.description);
            // Example: description "Engine speed" with units "rpm" shows "Engine speed (rpm)";
            // empty or null units show the description alone.
            if (string.IsNullOrEmpty(datapointModel.XvdsDatapoint.Units))
            {
                description.Text = datapointModel.LongDescription;
            }
            else
            {
                description.Text = $"{datapointModel.LongDescription} ({datapointModel.XvdsDatapoint.Units})";
            }

            convertView.FindViewById<TextView>(Resource.Id.value).Text = datapointModel.XvdsDatapoint.Value;

            convertView.FindViewById<TextView>(Resource.Id.max).Text = datapointModel.MaxValue;
            convertView.FindViewById<TextView>(Resource.Id.min).Text = datapointModel.MinValue;

            return convertView;
        }
    }
}
