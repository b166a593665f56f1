/*
 * Drives an Android screen that runs a diagnostic test taking a user-entered argument. OnCreate
 * loads the layout, reads the DiagnosticTest passed in the intent into the view model, wires the
 * start and stop buttons to commands and binds view model properties to the labels and the
 * argument entry. The lifecycle overrides forward to the view model's appear and disappear
 * commands. Between OnStart and OnStop, datapoint value changes redraw single visible rows of the
 * list.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.View.Menu;
using Android.Text;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using System.Collections.Generic;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "DiagTestVariableArgumentActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    internal class DiagTestVariableArgumentActivity : TorlalorActivity
    {
        /// <summary>
        /// Keeps every binding made in OnCreate referenced for the activity's lifetime, since a
        /// binding that is not held can be collected and stop updating.
        /// </summary>
        private List<Binding> _bindings = new List<Binding>();

        /// <summary>
        /// Gets the BaseViewModel as a TorlalorViewModel
        /// </summary>
        public override TorlalorViewModel BaseViewModel => ViewModel;

        /// <summary>
        /// Gets the DiagTestVariableArgumentViewModel as the ViewModel by calling the ViewModelLocator
        /// </summary>
        private DiagTestVariableArgumentViewModel ViewModel => App.ViewModelLocator.DiagTestVariableArgumentViewModel;

        /// <summary>
        /// Gets the Start Button
        /// </summary>
        public TorlalorButton StartButton => FindViewById<TorlalorButton>(Resource.Id.start_button);

        /// <summary>
        /// Gets the Stop Button
        /// </summary>
        public TorlalorButton StopButton => FindViewById<TorlalorButton>(Resource.Id.stop_button);

        /// <summary>
        /// Gets Argument EditText
        /// </summary>
        public EditText Entry => FindViewById<EditText>(Resource.Id.argument_edit);

        /// <summary>
        /// Gets the List View
        /// </summary>
        public ListView ListView => FindViewById<ListView>(Resource.Id.listView);

        /// <summary>
        /// Gets the Argument Type Label
        /// </summary>
        public TextView ArgumentLabel => FindViewById<TextView>(Resource.Id.label_argument);

        /// <summary>
        /// Gets the description label
        /// </summary>
        public TextView DescriptionLabel => FindViewById<TextView>(Resource.Id.label_info_text);

        /// <summary>
        /// Gets the hint Label
        /// </summary>
        public TextView HintLabel => FindViewById<TextView>(Resource.Id.label_arg_range_info);

        /// <summary>
        /// Gets the Status Label
        /// </summary>
        public TextView StatusLabel => FindViewById<TextView>(Resource.Id.test_status_label);

        /// <summary>
        /// Overrides the OnBackButtonPressed method of the DiagnosticTestActivity
        /// </summary>
        public override void OnBackPressed()
        {
            LogService.WriteLine($"{NAME}: OnBackPressed");
            // When quitting is allowed, the back press is consumed and base.OnBackPressed is not
            // called, so leaving the screen is left to the quit command.
            if (ViewModel.QuitTestCommand.CanExecute(null))
            {
                // Clearing Argument also empties Entry through the two-way binding.
                ViewModel.Argument = null;
                ViewModel.QuitTestCommand.Execute(null);
                LogService.WriteLine($"{NAME}: Calling OnBackPressed on base until command completes");
                return;
            }

            LogService.WriteLine($"{NAME}: Calling OnBackPressed on base");
            base.OnBackPressed();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.bluetooth, menu);
            // Only the support library's MenuBuilder exposes SetOptionalIconsVisible; with any
            // other menu type, overflow icons stay hidden.
            if (menu is MenuBuilder m)
            {
                m.SetOptionalIconsVisible(true);
            }
            return true;
        }

        /// <summary>
        /// Called before OnStart
        /// 
        /// Performs one-time initialization routines
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Call the base oncreate, to create the activity
            base.OnCreate(savedInstanceState);

            // Set the view to the DiagTestVariableArgActivity
            SetContentView(Resource.Layout.activity_diag_test_variablearg);

            Icon.SetImageResource(Resource.Drawable.Status);

            TextView title = TitleLabel;

            // Set the Title
            title.Text = ViewModel.Title;
            Vin.Text = ViewModel.Vin;

            // Set ViewModel based on intent parameters
            ViewModel.Test = NavigationService.GetAndRemoveParameter<DiagnosticTest>(Intent);

            // Set up the button commands
            StartButton.SetCommand("Click", ViewModel.StartTestCommand);
            StopButton.SetCommand("Click", ViewModel.StopTestCommand);

            //Handle text being changed for exchange value into control
            Entry.TextChanged += (o, s) => { };

            //Setup Bindings

            var binding1 = this.SetBinding(
                () => ViewModel.TestStatus)
                .WhenSourceChanges(() =>
                {
                    // This binding has no target property; it only reacts to TestStatus changes by
                    // refreshing button visibility and the argument label.
                    UpdateView();
                });
            this._bindings.Add(binding1);

            // One-way: the hint label follows ViewModel.Range.
            this._bindings.Add(this.SetBinding(
                () => ViewModel.Range,
                () => HintLabel.Text));

            var binding2 = this.SetBinding(
                () => ViewModel.ArgumentLabel)
                .WhenSourceChanges(() =>
                {
                    UpdateView();
                });
            this._bindings.Add(binding2);

            this._bindings.Add(this.SetBinding(
                () => ViewModel.Description,
                () => DescriptionLabel.Text));

            this._bindings.Add(this.SetBinding(
                () => ViewModel.Status,
                () => StatusLabel.Text));

            // Two-way: text typed into Entry is written back to ViewModel.Argument, and changes
            // made by the view model show in the field.
            this._bindings.Add(this.SetBinding(
                () => ViewModel.Argument,
                () => Entry.Text,
                BindingMode.TwoWay));

            // The entry is disabled whenever the view model is not ready for user input.
            this._bindings.Add(this.SetBinding(
                () => ViewModel.ReadyForUserInput,
                () => Entry.Enabled));

            // The length filter is built once from MaxArgumentLength at creation, so later changes
            // to that value do not reach the field; with a maximum of 4, a fifth typed character
            // is rejected.
            IInputFilter[] FilterArray = new IInputFilter[1];
            FilterArray[0] = new InputFilterLengthFilter(ViewModel.MaxArgumentLength);
            Entry.SetFilters(FilterArray);

            LayoutInflater inflater = this.LayoutInflater;
            View drawHeader = inflater.Inflate(Resource.Layout.diag_tests_list_header, null);
            drawHeader.FindViewById<TextView>(Resource.Id.datapoint_label).Text = GetString(Resource.String.label_diag_tests_filename);
            // The header is added as not selectable and takes list position 0, which shifts every
            // datapoint row by HeaderViewsCount; Vm_ValueChanged relies on this offset.
            ListView.AddHeaderView(drawHeader, null, false);
        }

        /// <summary>
        /// First method called after OnCreate
        /// 
        /// Initializes and creates UI, render activity
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            // The appear command runs before the adapter is attached, so the datapoints it
            // prepares are in place when the list first binds.
            ViewModel.ViewWillAppearCommand.Execute(null);

            // GetAdapter builds an adapter over the Datapoints collection, using
            // GetDatapointAdapter to create or fill each row.
            ListView.Adapter = ViewModel.Datapoints.GetAdapter(GetDatapointAdapter);
            // Subscribed here and removed in OnStop, so value changes while the activity is
            // stopped do not touch the list.
            ViewModel.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnResume()
        {
            base.OnResume();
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

            ViewModel.ViewDidDisappearCommand.Execute(null);
            ViewModel.ValueChanged -= Vm_ValueChanged;
        }
        #region Utilities

        /// <summary>
        /// Sets Enabled on the view and, depth-first, on every descendant when it is a ViewGroup.
        /// </summary>
        private static void SetViewAndChildrenEnabled(View view, bool enabled)
        {
            view.Enabled = enabled;
            if (view is ViewGroup viewGroup)
            {
                for (var i = 0; i < viewGroup.ChildCount; i++)
                    SetViewAndChildrenEnabled(viewGroup.GetChildAt(i), enabled);
            }
        }

        /// <summary>
        /// Updates the View when Status Changes, or The Argument Label Changes.
        /// </summary>
        private void UpdateView()
        {
            // Exactly one of the two buttons is shown: Stop while the test is Active, Start in
            // every other status.
            StopButton.Visibility = ViewModel.TestStatus == VariableArgumentTestStatus.Active
                ? ViewStates.Visible
                : ViewStates.Gone;
            StartButton.Visibility = ViewModel.TestStatus != VariableArgumentTestStatus.Active
                ? ViewStates.Visible
                : ViewStates.Gone;
            // A spannable buffer keeps any styling spans in ArgumentLabel.
            ArgumentLabel.SetText(ViewModel.ArgumentLabel, TextView.BufferType.Spannable);
            ArgumentLabel.Invalidate();
            // Invalidating the content root asks the whole screen to redraw after the visibility
            // changes.
            FindViewById(Android.Resource.Id.Content).Invalidate();
        }

        private void Vm_ValueChanged(object sender, DatapointModel e)
        {
            // Converts the datapoint's collection index to a list position; with one header, item
            // 3 is position 4, and with FirstVisiblePosition 2 and LastVisiblePosition 6 the row
            // is child 2 below.
            int index = ViewModel.Datapoints.IndexOf(e) + ListView.HeaderViewsCount;
            // Rows outside the visible range are skipped, since they are filled when they scroll
            // into view.
            if (index < ListView.FirstVisiblePosition || index > ListView.LastVisiblePosition)
                return;

            // GetChildAt counts only attached children, so the position is made relative to the
            // first visible one.
            View view = ListView.GetChildAt(index - ListView.FirstVisiblePosition);
            // The returned view is ignored because GetDatapointAdapter fills and returns the
            // passed view when it is not null, updating the row in place.
            if (null != view)
                ListView.Adapter.GetView(index, view, ListView);
        }

        /// <summary>
        /// Reuses a recycled row when one is given and inflates datapoint_item only when
        /// convertView is null.
        /// </summary>
        private View GetDatapointAdapter(int position, DatapointModel datapointModel, View convertView)
        {
            if (convertView == null)
                convertView = LayoutInflater.Inflate(Resource.Layout.datapoint_item, null);

            convertView.FindViewById<TextView>(Resource.Id.datapoint_label).Text = datapointModel.LongDescription;
            convertView.FindViewById<TextView>(Resource.Id.datapoint_value).Text = datapointModel.ValueWithUnit;

            // Only the last datapoint hides its divider; Invisible keeps the divider's space so
            // all rows stay the same height.
            convertView.FindViewById(Resource.Id.datapoint_divider).Visibility = ViewModel.Datapoints.Last() == datapointModel ? ViewStates.Invisible : ViewStates.Visible;

            return convertView;
        }

        #endregion
    }
}
