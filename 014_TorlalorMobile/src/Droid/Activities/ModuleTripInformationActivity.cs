/*
 * Lists a module's trip datapoints and redraws a single row when one of its values changes.
 * OnCreate puts the module from the intent on the view model and fills the header. OnStart creates
 * the list adapter once, using GetDatapointAdapter to build each row, and subscribes to
 * ValueChanged; OnStop removes that subscription. GetDatapointAdapter picks a description-only,
 * wide or standard row layout and tags each row it inflates with a ViewHolder, so a recycled row
 * is reused only when its layout type matches.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.View.Menu;
using Android.Util;
using Android.Views;
using Android.Widget;

using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Localization;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;

using GalaSoft.MvvmLight.Helpers;

namespace Torlalor.Mobile.Droid.Activities
{
    [Android.App.Activity(Label = "ModuleTripInformationActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ModuleTripInformationActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel => Vm;
        ModuleTripInformationViewModel Vm => App.ViewModelLocator.ModuleTripInformationViewModel;
        public ListView DatapointsListView => FindViewById<ListView>(Resource.Id.ModuleSelection);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.activity_module_entry, menu);

            if (menu is MenuBuilder builder)
            {
                builder.SetOptionalIconsVisible(true);
            }

            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_trip_information);

            Vm.Module = this.Intent.GetAndRemoveParameter<ModuleModel>();

            bb_home_icon.SetImageResource(Resource.Drawable.header_icon_tripinfo);

            TxtModuleName.Text = Vm.Title;
            TxtVin.Text = Vm.Vin;
        }

        protected override void OnPause()
        {
            base.OnPause();
            Vm.ViewWillDisappearCommand.Execute(null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Vm.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnStart()
        {
            base.OnStart();

            Vm.ViewWillAppearCommand.Execute(null);

            // The adapter is created only once. After a restart the existing adapter and its
            // collection binding stay in place.
            if (DatapointsListView.Adapter == null)
            {
                DatapointsListView.Adapter = Vm.Datapoints.GetAdapter(GetDatapointAdapter);
            }

            // This subscription is paired with the removal in OnStop, so updates are ignored while
            // the screen is stopped and the handler is never attached twice.
            Vm.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnStop()
        {
            base.OnStop();
            Vm.ViewDidDisappearCommand.Execute(null);
            Vm.ValueChanged -= Vm_ValueChanged;
        }

        void Vm_ValueChanged(object sender, Torlalor.Mobile.Model.DatapointModel e)
        {
            // IndexOf returns -1 for an unknown datapoint, which is always below the first visible
            // position, so that case is skipped.
            int position = Vm.Datapoints.IndexOf(e);
            int first = DatapointsListView.FirstVisiblePosition;
            int last = DatapointsListView.LastVisiblePosition;
            if (position >= first && position <= last)
            {
                // Child views are indexed from the first visible row. For example, with first 3
                // and a change at position 5, child 2 is rebound.
                View view = DatapointsListView.GetChildAt(position - first);
                if (view != null)
                {
                    // The existing row is passed as convertView, so when the layout type still
                    // fits, GetDatapointAdapter refills it in place.
                    View boundView = DatapointsListView.Adapter.GetView(position, view, DatapointsListView);
                    if (!ReferenceEquals(boundView, view))
                    {
                        // The adapter built a new view instead of reusing the row, so the list has
                        // to lay out its rows again to show it.
                        DatapointsListView.InvalidateViews();
                    }
                }
            }
        }

        /// <summary>
        /// None marks a row whose tag holds no ViewHolder, so that row is never treated as
        /// reusable.
        /// </summary>
        enum ViewType
        {
            None,
            LongDescription,
            Value
        }

        View GetDatapointAdapter(int position, Torlalor.Mobile.Model.DatapointModel datapointModel, View convertView)
        {
            // A null ValueWithUnit selects the layout that shows only the long description.
            ViewType viewType = datapointModel.ValueWithUnit == null ? ViewType.LongDescription : ViewType.Value;
            ViewType currentViewType = ViewType.None;

            if (convertView?.Tag is ViewHolder info)
            {
                currentViewType = info.ViewType;
            }

            switch (viewType)
            {
                case ViewType.Value:
                    // A recycled row is reused only when it was inflated for the same view type;
                    // otherwise a new wide row is inflated and tagged.
                    if (convertView == null || currentViewType != viewType)
                    {
                        convertView = this.LayoutInflater.Inflate(Resource.Layout.item_datapoint_wide, null);
                        convertView.Tag = new ViewHolder(viewType);
                    }

                    TextView datapointDescrip = convertView.FindViewById<TextView>(Resource.Id.DatapointStandardShortDescriptionTextView);
                    TextView valueTextView = convertView.FindViewById<TextView>(Resource.Id.DatapointStandardValueTextView);

                    // An invalid value is shown as the localized "not applicable" text, which also
                    // gets a bold style below.
                    string value = datapointModel.XvdsDatapoint.IsValidValue ? datapointModel.ValueWithUnit : GetString(Resource.String.TorlalorDatapoints_NotApplicableValue);

                    // checks to see if there is enough room to display the wide view,
                    // if not, then use the standard view
                    var descripBounds = new Rect();
                    var valueBounds = new Rect();

                    valueTextView.Paint.GetTextBounds(value, 0, value.Length, valueBounds);
                    int valueWidth = valueBounds.Width();

                    datapointDescrip.Paint.GetTextBounds(datapointModel.LongDescription, 0, datapointModel.LongDescription.Length, descripBounds);
                    int descripWidth = descripBounds.Width();

                    int imgWidth = this.Resources.GetDimensionPixelSize(Resource.Dimension.module_datapoint_image_width);
                    int imgMarg = this.Resources.GetDimensionPixelSize(Resource.Dimension.module_datapoint_half_spacing);
                    int valueMarg = (int) Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 20f, this.Resources.DisplayMetrics);

                    // Adds the widths that sit side by side in a wide row and compares the total
                    // with the list width. For example, 40 + 300 + 40 (20dp at density 2) + 120 +
                    // 8 = 508, which exceeds a 480 px list, so the standard layout is used. The
                    // standard row gets no ViewHolder tag, so when recycled it reads as None and
                    // is inflated again.
                    if (imgWidth + descripWidth + valueMarg + valueWidth + imgMarg > this.DatapointsListView.Width) {
                        convertView = this.LayoutInflater.Inflate(Resource.Layout.item_datapoint_standard, null);
                        datapointDescrip = convertView.FindViewById<TextView>(Resource.Id.DatapointStandardShortDescriptionTextView);
                        valueTextView = convertView.FindViewById<TextView>(Resource.Id.DatapointStandardValueTextView);
                    }

                    datapointDescrip.Text = datapointModel.LongDescription;
                    valueTextView.Text = value;

                    // TextViewCompat applies the style on every platform version: the regular
                    // value style for valid values and the bold style for the "not applicable"
                    // text.
                    if (datapointModel.XvdsDatapoint.IsValidValue) {
                        Android.Support.V4.Widget.TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.CummTextStyle_Value_Xsmall);
                    } else {
                        Android.Support.V4.Widget.TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.CummTextStyle_Value_XsmallBold);
                    }
                    break;
                case ViewType.LongDescription:
                    if (convertView == null || currentViewType != viewType)
                    {
                        // Description-only rows are tagged, so a later description-only datapoint
                        // can reuse them directly.
                        convertView = this.LayoutInflater.Inflate(Resource.Layout.item_datapoint_longdescrip, null);
                        convertView.Tag = new ViewHolder(viewType);
                    }

                    convertView.FindViewById<TextView>(Resource.Id.DatapointStandardShortDescriptionTextView).Text = datapointModel.LongDescription;

                    break;
            }

            return convertView;
        }

        /// <summary>
        /// View.Tag holds a Java object, so the holder derives from Java.Lang.Object to carry the
        /// managed ViewType value.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            private readonly ViewType viewType;

            public ViewHolder(ViewType viewType)
            {
                this.viewType = viewType;
            }

            public ViewType ViewType => viewType;
        }
    }
}
