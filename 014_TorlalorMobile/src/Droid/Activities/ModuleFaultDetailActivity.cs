/*
 * Shows the details of one fault passed in through navigation and lists its live datapoints and
 * freeze-frame datapoints from the shared view model. OnCreate fills the fixed text fields once
 * and binds ReadingFreezeFrame to UpdateView, which switches between a progress indicator and the
 * customer-acknowledgement text. Both lists sit inside a scroll view, so
 * SetListViewHeightBasedOnChildren sizes each list to the sum of its rows, once on the first
 * global layout and again whenever a collection changes. Collection and value subscriptions are
 * removed in OnPause and added again in OnStart or OnResume, with the paused flag choosing which
 * of the two does it.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using Android.Content.PM;
using Android.Support.V7.View.Menu;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.Droid.Model;
using Android.OS;
using System.Collections.Generic;
using Android.Views.InputMethods;
using Android.Content;
using System.Linq.Expressions;
using ExtensionsAndroid = GalaSoft.MvvmLight.Helpers.ExtensionsAndroid;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ModuleFaultDetailActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    class ModuleFaultDetailActivity : TorlalorActivity, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Keeps the bindings made in OnCreate referenced by the activity so they continue to fire.
        /// </summary>
        private List<GalaSoft.MvvmLight.Helpers.Binding> gb = new List<GalaSoft.MvvmLight.Helpers.Binding>();
        /// <summary>
        /// Base-class lifecycle commands go to the same locator-provided view model instance that
        /// the rest of this activity reads.
        /// </summary>
        public override TorlalorViewModel BaseViewModel => FaultDetailViewModel;
        public ModuleFaultDetailViewModel FaultDetailViewModel => App.ViewModelLocator.ModuleFaultDetailViewModel;
        /// <summary>
        /// Set in OnPause and cleared in OnResume or OnStop, so OnResume resubscribes only when no
        /// OnStart has run in between.
        /// </summary>
        private bool paused;
        /// <summary>
        /// These properties look the view up on each access instead of caching it.
        /// </summary>
        public ListView DatapointsListView => FindViewById<ListView>(Resource.Id.ModuleFaultDetailDatapoints);
        public ListView FreezeFrameListView => FindViewById<ListView>(Resource.Id.FaultFreezeFrameDatapoints);
        public TextView CustomerAckText => FindViewById<TextView>(Resource.Id.CustomerAck);
        public IndeterminateProgressWithText FreezeFrameProgress => FindViewById<IndeterminateProgressWithText>(Resource.Id.FreezeFrameProgress);
        public ScrollView DetailScrollView => FindViewById<ScrollView>(Resource.Id.ModuleFaultDetailScrollView);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var inflater = MenuInflater;
            inflater.Inflate(Resource.Menu.moduleFaultDetailMenu, menu);
            // Overflow menu icons are only turned on when the menu is the support library's
            // MenuBuilder; other menu types show the default.
            if (menu is MenuBuilder menuBuilder)
            {
                menuBuilder.SetOptionalIconsVisible(true);
            }

            return true;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            TextView DtcID, EditBS, FailureMode, EditActive, EditControl, EditOccurrences;
            ImageView imgModule;
            FaultStatusIndicator FaultStatus;

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ModuleFaultDetail);

            // The fault must be set here, before the assignments below dereference
            // FaultDetailViewModel.Fault.
            FaultDetailViewModel.Fault = NavigationService.GetAndRemoveParameter<FaultModel>(Intent);
            imgModule = ModuleImage;
            imgModule.SetImageResource(Resource.Drawable.ModuleIcon);
            TitleText.Text = BaseViewModel.Title;
            VinText.Text = FaultDetailViewModel.Vin;

            DtcID = FindViewById<TextView>(Resource.Id.ModuleFaultDetailSecID);
            EditBS = FindViewById<TextView>(Resource.Id.ModuleFaultDetailBS);
            FailureMode = FindViewById<TextView>(Resource.Id.ModuleFaultDetailSPID);
            EditActive = FindViewById<TextView>(Resource.Id.ModuleFaultDetailActive);
            EditControl = FindViewById<TextView>(Resource.Id.ModuleFaultDetailControl);
            EditOccurrences = FindViewById<TextView>(Resource.Id.ModuleFaultDetailOccurrences);
            FaultStatus = FindViewById<FaultStatusIndicator>(Resource.Id.ModuleFaultDetailStatusIndicator);

            // Go by the assigned values, not the variable names: EditActive shows the fault Id,
            // FailureMode shows the Spn, and EditControl shows the Fmi.
            EditOccurrences.Text = FaultDetailViewModel.Fault.Occurrences;
            // For a Description of "Oil pressure" and an FmiDescription of "Low", the text reads
            // "Oil pressure - Low".
            DtcID.Text = $"{FaultDetailViewModel.Fault.Description} - {FaultDetailViewModel.Fault.FmiDescription}";
            EditControl.Text = FaultDetailViewModel.Fault.Fmi;
            EditBS.Text = FaultDetailViewModel.Fault.Status;
            EditActive.Text = FaultDetailViewModel.Fault.Id;
            FailureMode.Text = FaultDetailViewModel.Fault.Spn;
            FaultStatus.IsActiveFault = FaultDetailViewModel.Fault.IsActive;
            // The binding is stored in gb so UpdateView keeps running on each change of
            // ReadingFreezeFrame.
            gb.Add(this.SetBinding(() => FaultDetailViewModel.ReadingFreezeFrame).WhenSourceChanges(() =>
            {
                UpdateView();
            }));
        }
        /// <summary>
        /// Adapters and subscriptions are set up in OnStart (the subscriptions again in OnResume after
        /// a pause without a stop) and removed in OnPause, so each handler stays attached once.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            BaseViewModel.ViewWillAppearCommand.Execute(null);
            ListView Datapoints = DatapointsListView;
            // The adapter calls GetDatapointAdapter for each row it displays; disabling the list
            // keeps rows display-only.
            Datapoints.Adapter = FaultDetailViewModel.Datapoints.GetAdapter(GetDatapointAdapter);
            Datapoints.Enabled = false;

            ListView FreezeFrameDatapoints = FreezeFrameListView;
            FreezeFrameDatapoints.Adapter = FaultDetailViewModel.FreezeFrameDatapoints.GetAdapter(GetFreezeFrameDatapointAdapter);
            FreezeFrameDatapoints.Enabled = false;

            // Row heights can only be measured once the list has a width, so sizing waits for the
            // scroll view's first global layout.
            DetailScrollView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            FaultDetailViewModel.Datapoints.CollectionChanged += Datapoints_CollectionChanged;
            FaultDetailViewModel.FreezeFrameDatapoints.CollectionChanged += FreezeFrameDatapoints_CollectionChanged;
            FaultDetailViewModel.ValueChanged += Vm_ValueChanged;
        }
        protected override void OnPause()
        {
            base.OnPause();
            // Pause pairs with ViewWillDisappear; OnStop later sends ViewDidDisappear.
            BaseViewModel.ViewWillDisappearCommand.Execute(null);
            // Removed here as well in case the pause happens before the first layout callback has
            // removed it.
            DetailScrollView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            FaultDetailViewModel.Datapoints.CollectionChanged -= Datapoints_CollectionChanged;
            FaultDetailViewModel.FreezeFrameDatapoints.CollectionChanged -= FreezeFrameDatapoints_CollectionChanged;
            FaultDetailViewModel.ValueChanged -= Vm_ValueChanged;
            paused = true;
        }
        protected override void OnResume()
        {
            base.OnResume();
            // After a pause without a stop, the subscriptions OnPause removed are made again here
            // (OnStart does it after a stop).
            if (paused)
            {
                paused = false;
                // Runs the appear command again since OnPause sent ViewWillDisappear and no
                // OnStart follows a plain resume.
                BaseViewModel.ViewWillAppearCommand.Execute(null);
                FaultDetailViewModel.Datapoints.CollectionChanged += Datapoints_CollectionChanged;
                FaultDetailViewModel.FreezeFrameDatapoints.CollectionChanged += FreezeFrameDatapoints_CollectionChanged;
                FaultDetailViewModel.ValueChanged += Vm_ValueChanged;
            }
        }
        protected override void OnStop()
        {
            base.OnStop();
            // After a stop, the next OnStart subscribes, so clearing the flag keeps OnResume from
            // adding the same handlers a second time.
            paused = false;
            BaseViewModel.ViewDidDisappearCommand.Execute(null);
        }

        /// <summary>
        /// A ListView inside a ScrollView does not size itself to its rows, so this measures every
        /// row and fixes the list height to the total. With three rows of 40 px and a divider
        /// height of 2, the height becomes 120 + 2 * 3 = 126; one divider is counted per row. An
        /// empty adapter gives a height of 0.
        /// </summary>
        private void SetListViewHeightBasedOnChildren(ListView list)
        {
            var adapter = list.Adapter;

            if (adapter == null)
            {
                return;
            }
            int padding = (int)Resources.GetDimension(Resource.Dimension.ModuleDetail_AdapterItemPadding);
            int margin = (int)Resources.GetDimension(Resource.Dimension.ModuleDetail_AdapterItemMargin);
            int totalHeight = 0;
            // Rows are measured at the list width less the item padding and margin dimensions, so
            // wrapped text gets the same height as on screen.
            int desiredWidth = list.Width - padding - margin;
            for (int i = 0; i < adapter.Count; i++)
            {
                // Passing null as convertView makes the adapter inflate a fresh, detached row used
                // only for measuring.
                var listItem = adapter.GetView(i, null, list);
                // Exact width with unspecified height lets each row report the height its content
                // needs at that width.
                listItem.Measure(View.MeasureSpec.MakeMeasureSpec(desiredWidth, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                totalHeight += listItem.MeasuredHeight;
            }

            var param = list.LayoutParameters;
            param.Height = totalHeight + (list.DividerHeight * (adapter.Count));
            // Assigning the layout parameters back applies the new height and requests a new
            // layout.
            list.LayoutParameters = param;
        }

        private void Datapoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            SetListViewHeightBasedOnChildren(DatapointsListView);
        }

        private void FreezeFrameDatapoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            SetListViewHeightBasedOnChildren(FreezeFrameListView);
        }

        private void Vm_ValueChanged(object sender, DatapointModel e)
        {
            // IndexOf gives -1 when the datapoint is not in the collection, which fails the
            // visibility check below because visible positions start at 0.
            int pos = FaultDetailViewModel.Datapoints.IndexOf(e);
            // Get first and last position of screen
            int firstPos = DatapointsListView.FirstVisiblePosition;
            int lastPos = DatapointsListView.LastVisiblePosition;
            // check if position is on screen
            if (pos >= firstPos && pos <= lastPos)
            {
                // Child views are indexed from the first visible row, so adapter position pos maps
                // to child pos - firstPos.
                View view = DatapointsListView.GetChildAt(pos - firstPos);
                if (view != null)
                {
                    // Passing the existing child as convertView rewrites its texts in place
                    // without rebuilding the list.
                    DatapointsListView.Adapter.GetView(pos, view, DatapointsListView);
                }
            }
        }

        /// <summary>
        /// Reuses the recycled row when one is given and inflates the row layout only when
        /// convertView is null. A long description "Speed" with units "km/h" shows as "Speed
        /// (km/h)"; with empty or null units only "Speed" is shown.
        /// </summary>
        private View GetDatapointAdapter(int position, DatapointModel datapointModel, View convertView)
        {
            if (convertView == null)
                convertView = LayoutInflater.Inflate(Resource.Layout.ModuleFaultDetailDataListItem, null);

            var longDescriptionTextView = convertView.FindViewById<TextView>(Resource.Id.moduleFaultDetailLongDescription);
            if (string.IsNullOrEmpty(datapointModel.XvdsDatapoint.Units))
                longDescriptionTextView.Text = datapointModel.LongDescription;
            else
                longDescriptionTextView.Text = $"{datapointModel.LongDescription} ({datapointModel.XvdsDatapoint.Units})";
            convertView.FindViewById<TextView>(Resource.Id.moduleFaultDetailXVValue).Text = $"{datapointModel.XvdsDatapoint.Value}";

            return convertView;
        }

        /// <summary>
        /// Like GetDatapointAdapter, inflates only when no recycled row is given, then fills the
        /// description and the first and last occurrence values.
        /// </summary>
        private View GetFreezeFrameDatapointAdapter(int position, FreezeFrameDatapoint datapoint, View convertView)
        {
            TextView topTextView;
            TextView firstValue;
            TextView lastValue;

            if (convertView == null)
                convertView = LayoutInflater.Inflate(Resource.Layout.ModuleFaultDetailFreezeFrameDataListAdapter, null);

            topTextView = convertView.FindViewById<TextView>(Resource.Id.moduleFaultDetailLongDescription);
            topTextView.Text = datapoint.Description;
            firstValue = convertView.FindViewById<TextView>(Resource.Id.moduleFaultDetailFirstOccurranceValue);
            firstValue.Text = datapoint.FirstValue;
            lastValue = convertView.FindViewById<TextView>(Resource.Id.moduleFaultDetailLastOccurranceValue);
            lastValue.Text = datapoint.LastValue;

            return convertView;
        }

        public void OnGlobalLayout()
        {
            // The listener removes itself on the first callback, so this full sizing runs once per
            // OnStart; later sizing comes from the collection handlers.
            ViewTreeObserver observer = DetailScrollView.ViewTreeObserver;
            // A ViewTreeObserver that is no longer alive throws when methods are called on it,
            // hence the check before removing.
            if (observer.IsAlive)
            {
                observer.RemoveOnGlobalLayoutListener(this);
            }

            SetListViewHeightBasedOnChildren(DatapointsListView);
            SetListViewHeightBasedOnChildren(FreezeFrameListView);
        }

        /// <summary>
        /// While ReadingFreezeFrame is true, the acknowledgement text is hidden, the progress
        /// indicator is shown and the method returns early. Otherwise the progress indicator is
        /// hidden and the last line decides the acknowledgement text.
        /// </summary>
        private void UpdateView()
        {
            if (!FaultDetailViewModel.ReadingFreezeFrame)
            {
                FreezeFrameProgress.Visibility = ViewStates.Gone;
            }
            else
            {
                switch (FaultDetailViewModel.ReadingFreezeFrame)
                {
                    case true:
                        {
                            CustomerAckText.Visibility = ViewStates.Gone;
                            FreezeFrameProgress.Visibility = ViewStates.Visible;
                            return;
                        }
                    default:
                        break;
                }
            }
            // With zero freeze-frame datapoints the acknowledgement text is shown; with one or
            // more it is hidden.
            CustomerAckText.Visibility = FaultDetailViewModel.FreezeFrameDatapoints.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
