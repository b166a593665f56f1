/*
 * Shows the datapoints held by the shared EquipmentDataplateViewModel as a list, where each row is
 * either a label alone or a label with a value. The Android lifecycle callbacks are forwarded to
 * the view model's appear and disappear commands. OnStart binds the list adapter and subscribes to
 * ValueChanged, and OnStop removes that subscription. When one datapoint changes, Vm_ValueChanged
 * rebinds its row only if that row is on screen. GetDatapointAdapter picks a row layout from
 * GetViewType, and switches to a stacked layout when the label and value do not fit side by side.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;

using Java.Lang;


namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "EquipmentDataplateActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class EquipmentDataplateActivity : TorlalorActivity
    {
        /// ------------------------------------------------------------------------------------
        public override TorlalorViewModel BaseViewModel { get { return VM; } }

        /// ------------------------------------------------------------------------------------
        private EquipmentDataplateViewModel VM
        {
            // The view model is fetched from App.ViewModelLocator on every access, so this
            // activity holds no reference of its own.
            get { return App.ViewModelLocator.EquipmentDataplateViewModel; }
        }

        /// ------------------------------------------------------------------------------------
        public ListView DatapointList { get { return FindViewById<ListView>(Resource.Id.DatapointList); } }

        /// ------------------------------------------------------------------------------------
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.group_menu, menu);
            // Optional menu icons are turned on only when the menu is a support MenuBuilder; any
            // other menu type is left as inflated.
            if (menu is Android.Support.V7.View.Menu.MenuBuilder)
                (menu as Android.Support.V7.View.Menu.MenuBuilder).SetOptionalIconsVisible(true);
            return true;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before any view lookup, including the header views below and
            // DatapointList.
            SetContentView(Resource.Layout.ListView);

            TitleTextView.Text = VM.Title;
            VinTextView.Text = VM.Vin;
            // This screen hides the background image, while the other activities set one.
            BackgroundImage.Visibility = ViewStates.Gone;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnStart()
        {
            base.OnStart();
            // The view model receives ViewWillAppear before the handler is subscribed and the
            // adapter is bound.
            VM.ViewWillAppearCommand.Execute(null);
            // This handler is added on every start and removed in OnStop, so only one subscription
            // is active while the activity is visible.
            VM.ValueChanged += Vm_ValueChanged;
            // A new adapter over Datapoints is built on every start, and it renders each row
            // through GetDatapointAdapter.
            DatapointList.Adapter = VM.Datapoints.GetAdapter(GetDatapointAdapter);
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnStop()
        {
            base.OnStop();
            VM.ViewDidDisappearCommand.Execute(null);
            // Without this removal, handlers would pile up across restarts and keep firing while
            // the activity is stopped.
            VM.ValueChanged -= Vm_ValueChanged;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnPause()
        {
            base.OnPause();
            VM.ViewWillDisappearCommand.Execute(null);
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnResume()
        {
            base.OnResume();
            VM.ViewDidAppearCommand.Execute(null);
        }

        /// ------------------------------------------------------------------------------------
        private void Vm_ValueChanged(object sender, DatapointModel e)
        {
            // IndexOf returns -1 for a datapoint that is not in the list, which falls below
            // firstVisiblePosition, so the method returns early.
            var position = VM.Datapoints.IndexOf(e);
            var firstVisiblePosition = DatapointList.FirstVisiblePosition;
            var lastVisiblePosition = DatapointList.LastVisiblePosition;
            if (position < firstVisiblePosition || position > lastVisiblePosition)
                return;

            // Child indexes count from the first visible row: position 12 with first visible 10
            // gives child 2.
            var v = DatapointList.GetChildAt(position - firstVisiblePosition);
            // GetView rebinds the existing row in place. If it returns a different view, such as a
            // freshly inflated stacked or other-type row, the screen still shows the old child, so
            // every visible row is redrawn.
            if (v != null && DatapointList.Adapter.GetView(position, v, DatapointList) != v)
                DatapointList.InvalidateViews();
        }

        /// ------------------------------------------------------------------------------------
        private class ViewHolder : Object
        {
            /// <summary>
            /// Extends Java.Lang.Object so it can be stored in View.Tag, and it records which row
            /// kind the view was inflated as.
            /// </summary>
            private readonly ViewType _viewType;

            public ViewHolder(ViewType viewType) { _viewType = viewType; }
            public ViewType Type { get { return _viewType; } }
        }

        /// ------------------------------------------------------------------------------------
        private enum ViewType
        {
            /// <summary>
            /// None is the kind used for a null datapoint.
            /// </summary>
            None,
            SingleTextView,
            DoubleTextView
        }

        /// ------------------------------------------------------------------------------------
        private ViewType GetViewType(DatapointModel datapointModel)
        {
            if (datapointModel == null)
                return ViewType.None;
            
            // The row kind depends only on whether XvdsDatapoint is present.
            return (datapointModel.XvdsDatapoint == null) ?
                ViewType.SingleTextView : ViewType.DoubleTextView;
        }

        /// ------------------------------------------------------------------------------------
        private View GetDatapointAdapter(int position, DatapointModel datapointModel, View convertView)
        {
            // This is the gap in dp kept between label and value when checking whether both fit on
            // one line.
            const int labelMargin = 20;
            var escViewType = GetViewType(datapointModel);

            View v = null;
            if (convertView != null)
            {
                var viewHolder = convertView.Tag as ViewHolder;
                // A recycled view is kept only when its tag matches the needed kind; untagged
                // views, which include stacked rows, are never reused.
                if (viewHolder == null || viewHolder.Type != escViewType)
                    convertView = null;
            }

            if (datapointModel.XvdsDatapoint == null)
            {
                var singleLayoutRes = Resource.Layout.Oem_ListRow_EscDatapoint_Label;
                if (convertView == null || escViewType != ViewType.SingleTextView)
                {
                    // The view is inflated without a parent, and the new view is tagged so it can
                    // be recycled later.
                    v = LayoutInflater.Inflate(singleLayoutRes, null);
                    v.Tag = new ViewHolder(escViewType);
                }
                else
                    v = convertView;

                var labelTextView = v.FindViewById<TextView>(Resource.Id.Label);
                labelTextView.Text = datapointModel.LongDescription;
            }
            else
            {

                var doubleLayoutRes = Resource.Layout.Oem_ListRow_EscDatapoint_LabelValue;
                if (convertView == null || escViewType != ViewType.DoubleTextView)
                {
                    v = LayoutInflater.Inflate(doubleLayoutRes, null);
                    v.Tag = new ViewHolder(escViewType);
                }
                else
                    v = convertView;

                var labelTextView = v.FindViewById<TextView>(Resource.Id.Label);
                var valueTextView = v.FindViewById<TextView>(Resource.Id.Value);
                // A datapoint without a valid value shows the NotAvailable string in place of its
                // value and unit.
                var value = datapointModel.XvdsDatapoint.IsValidValue ?
                    datapointModel.ValueWithUnit : GetString(Resource.String.NotAvailable);

                var labelBounds = new Rect();
                // Both texts are measured in pixels with the paint of the TextView that will draw
                // them.
                labelTextView.Paint.GetTextBounds(datapointModel.LongDescription, 0, datapointModel.LongDescription.Length, labelBounds);
                var valueBounds = new Rect();
                valueTextView.Paint.GetTextBounds(value, 0, value.Length, valueBounds);

                var rowPaddingStart = Resources.GetDimensionPixelSize(Resource.Dimension.ListRowPaddingStart);
                var rowPaddingEnd = Resources.GetDimensionPixelSize(Resource.Dimension.ListRowPaddingEnd);
                // The dp margin is converted to pixels; at density 3, 20 dp becomes 60 px.
                var margin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, labelMargin, Resources.DisplayMetrics);
                // Example: 16 + label 300 + margin 60 + value 200 + 16 = 592 px, which exceeds a
                // 540 px list, so the stacked layout is used. That view is inflated fresh and
                // carries no tag.
                if (rowPaddingStart + labelBounds.Width() + margin + valueBounds.Width() + rowPaddingEnd > DatapointList.Width)
                {
                    v = LayoutInflater.Inflate(Resource.Layout.Oem_ListRow_EscDatapoint_LabelValueStacked, null);
                    labelTextView = v.FindViewById<TextView>(Resource.Id.Label);
                    valueTextView = v.FindViewById<TextView>(Resource.Id.Value);
                }

                labelTextView.Text = datapointModel.LongDescription;
                // The text appearance is set on every bind, because a recycled view may still
                // carry the warning or normal style from its previous datapoint.
                if (datapointModel.XvdsDatapoint.IsValidValue)
                    TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.TextAppearance_AppCompat_Caption);
                else
                    TextViewCompat.SetTextAppearance(valueTextView, Resource.Style.Warning_TextAppearance_Caption);

                valueTextView.Text = value;
            }

            return v;
        }
    }
}
