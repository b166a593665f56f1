/*
 * Shows one module's dataplate as a scrolling list of datapoints, bound to a shared view model
 * that receives the module from the launching intent. Activity lifecycle events are forwarded to
 * the view model's appear and disappear commands. While the activity is started it listens for
 * value changes and redraws only rows on screen. The adapter callback picks a row layout from the
 * datapoint's content. For rows with a value, it measures the text to choose between a one-line
 * and a two-line layout.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.View.Menu;
using Android.Util;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ModuleDataplateActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class ModuleDataplateActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel => ViewModel;
        /// <summary>
        /// The view model comes from the app-wide locator, so its state outlives this activity
        /// instance and is replaced through the Module property on each create.
        /// </summary>
        private ModuleDataplateViewModel ViewModel => App.ViewModelLocator.ModuleDataplateViewModel;

        public ListView DatapointList => FindViewById<ListView>(Resource.Id.lvDataPoint);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Forcing the menu builder to show optional icons makes icons appear beside items in
            // the overflow menu; returning true lets the menu be displayed.
            MenuInflater.Inflate(Resource.Menu.menu_custom_icons, menu);

            if (menu is MenuBuilder menuBuilder)
                menuBuilder.SetOptionalIconsVisible(true);
            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Application setup
            SetContentView(Resource.Layout.ModuleDataPlate);

            ViewModel.Module = this.Intent.GetAndRemoveParameter<ModuleModel>();

            UpgradeImage.SetImageResource(Resource.Drawable.IconDownload);
            MyModuleButtonText.Text = ViewModel.ModuleDescription;
            VinText.Text = ViewModel.Vin;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The commands follow the lifecycle in pairs: will-appear in OnStart, did-appear in
            // OnResume, will-disappear in OnPause, did-disappear in OnStop.
            ViewModel.ViewWillDisappearCommand.Execute(null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnStart()
        {
            base.OnStart();
            ViewModel.ViewWillAppearCommand.Execute(null);
            // The adapter is rebuilt and the handler subscribed on every start; OnStop
            // unsubscribes, so a restart does not attach the handler twice.
            DatapointList.Adapter = ViewModel.Datapoints.GetAdapter(GetDatapointAdapter);
            ViewModel.ValueChanged += Vm_ValueChanged;
        }

        private void Vm_ValueChanged(object sender, DatapointModel e)
        {
            // A datapoint not in the list gives -1, which is below any visible position, so the
            // handler returns early.
            var index = ViewModel.Datapoints.IndexOf(e);

            var firstVisible = DatapointList.FirstVisiblePosition;
            var lastVisible = DatapointList.LastVisiblePosition;

            if (index < firstVisible || index > lastVisible)
            {
                // The datapoint is not on screen, so do not update the UI
                return;
            }

            // Child views are indexed from the first visible row: datapoint 7 with first visible 5
            // is child 2.
            var itemView = DatapointList.GetChildAt(index - firstVisible);
            if (itemView == null)
            {
                // The datapoint just scrolled off the screen
                return;
            }

            // Force the item to be redrawn with its new value; a two-line row comes back as a new
            // view, which only a new layout of the rows shows
            if (DatapointList.Adapter.GetView(index, itemView, DatapointList) != itemView)
                DatapointList.InvalidateViews();
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel.ViewDidDisappearCommand.Execute(null);
            ViewModel.ValueChanged -= Vm_ValueChanged;
        }

        /// <summary>
        /// Subclasses Java.Lang.Object because a view's Tag holds a Java object; it records which
        /// layout a recycled row was inflated from.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            private readonly ViewType viewType;

            public ViewHolder(ViewType viewType)
            {
                this.viewType = viewType;
            }

            public ViewType Type => viewType;
        }

        private enum ViewType
        {
            Unknown,
            DescriptionOnly,
            DescriptionAndValue,
            Empty
        }

        /// <summary>
        /// Order matters: any value with unit makes a two-column row even when the description is
        /// empty; only an exactly empty description, not a null one, gives the empty row.
        /// </summary>
        private ViewType GetViewType(DatapointModel datapointModel)
        {
            if (datapointModel is null)
                return ViewType.Unknown;
            if (datapointModel.ValueWithUnit != null)
                return ViewType.DescriptionAndValue;
            if (datapointModel.LongDescription == string.Empty)
                return ViewType.Empty;
            return ViewType.DescriptionOnly;
        }

        private View GetDatapointAdapter(int position, DatapointModel datapointModel, View convertView)
        {
            var viewType = GetViewType(datapointModel);
            var currentViewType = ViewType.Unknown;
            if (convertView != null)
            {
                var viewHolder = convertView.Tag as ViewHolder;
                if (!(viewHolder is null))
                    currentViewType = viewHolder.Type;
            }

            switch (viewType)
            {
                case ViewType.DescriptionOnly:
                    // A recycled view is reused only if its tag records the same type; otherwise a
                    // fresh row is inflated and tagged.
                    if (convertView is null || currentViewType != viewType)
                    {
                        convertView = LayoutInflater.Inflate(Resource.Layout.DataPlateRow, null);
                        convertView.Tag = new ViewHolder(viewType);
                    }
                    convertView.FindViewById<TextView>(Resource.Id.tvDescriptionDefault).Text = datapointModel.LongDescription;
                    break;

                case ViewType.Empty:
                    // An empty row has nothing to fill, so a matching recycled view is returned as
                    // is.
                    if (!(convertView is null) && currentViewType == viewType)
                        break;

                    convertView = LayoutInflater.Inflate(Resource.Layout.dataplate_row_custom, null);
                    convertView.Tag = new ViewHolder(viewType);
                    break;

                case ViewType.DescriptionAndValue:
                    if (convertView is null || currentViewType != viewType)
                    {
                        convertView = LayoutInflater.Inflate(Resource.Layout.DataPlateRowDefault, null);
                        convertView.Tag = new ViewHolder(viewType);
                    }

                    {
                        var descriptionTextView = convertView.FindViewById<TextView>(Resource.Id.tvDescriptionDefault);
                        var valueTextView = convertView.FindViewById<TextView>(Resource.Id.testnameDefault);
                        var value = datapointModel.XvdsDatapoint.IsValidValue ? datapointModel.ValueWithUnit : GetString(Resource.String.naValue);

                        var descriptionBounds = new Rect();
                        descriptionTextView.Paint.GetTextBounds(datapointModel.LongDescription, 0, datapointModel.LongDescription.Length, descriptionBounds);
                        var valueBounds = new Rect();
                        valueTextView.Paint.GetTextBounds(value, 0, value.Length, valueBounds);
                        var descWidth = descriptionBounds.Width();
                        var valueWidth = valueBounds.Width();

                        var iconSize = Resources.GetDimensionPixelSize(Resource.Dimension.dataplate_row_icon_size);
                        var iconMarginSize = Resources.GetDimensionPixelSize(Resource.Dimension.dataplate_row_icon_margin_size);
                        // With 20 dip at density 2.0, the margin is 40 px. For example, icon 48 +
                        // description 300 + margin 40 + value 120 + icon margin 16 = 524 px, which
                        // exceeds a 480 px list, so the two-line layout is used.
                        var margin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20, Resources.DisplayMetrics);
                        if (iconSize + descWidth + margin + valueWidth + iconMarginSize > DatapointList.Width)
                        {
                            // Description and value do not fit on one line
                            convertView = LayoutInflater.Inflate(Resource.Layout.DataPlateRowMultiple, null);
                            descriptionTextView = convertView.FindViewById<TextView>(Resource.Id.tvDescriptionDefault);
                            valueTextView = convertView.FindViewById<TextView>(Resource.Id.testnameDefault);
                        }

                        descriptionTextView.Text = datapointModel.LongDescription;
                        valueTextView.Text = value;

                        if (datapointModel.XvdsDatapoint.IsValidValue)
                            TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.TextAppearance_App_BodyTwo);
                        else
                            TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.TextAppearance_App_InactiveValue);
                    }
                    break;
            }

            // The returned view is either the recycled one refilled or a newly inflated one; the
            // list displays whichever comes back.
            return convertView;
        }
    }
}
