/*
 * Runs the cylinder cutout diagnostic screen: up to six cylinder toggle buttons and a live list of
 * datapoints, all backed by one shared view model. OnCreate takes the test passed with the Intent,
 * binds the description and wires every button to one click handler. The lifecycle overrides
 * forward to matching view-model commands. OnStart subscribes to the view-model events and OnStop
 * unsubscribes, so responses and value changes are handled only while the activity is started. A
 * click disables the whole button grid until the view model reports a toggle response.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Label = "DiagTestCylinderCutoutActivity")]
    class DiagTestCylinderCutoutActivity : TorlalorActivity
    {
        /// <summary>
        /// Keeps the description binding referenced for the activity's lifetime; nothing in this
        /// class removes entries.
        /// </summary>
        private List<Binding> _bindings = new List<Binding>();

        public override TorlalorViewModel BaseViewModel => _viewModel;
        /// <summary>
        /// Resolved from App.ViewModelLocator on each access, so the activity keeps no instance of
        /// its own.
        /// </summary>
        private DiagTestCylinderCutoutViewModel _viewModel => App.ViewModelLocator.DiagTestCylinderCutoutViewModel;

        public GridLayout _parentView => FindViewById<GridLayout>(Resource.Id.diag_test_cyl_cutout_grid);
        public ListView _datapointLv => FindViewById<ListView>(Resource.Id.ListView_smartCockpit);
        public TextView _descriptionTv => FindViewById<TextView>(Resource.Id.diag_test_cyl_cutout_vin_tv);
        /// <summary>
        /// Each view property runs FindViewById on every access. The click handler maps cy1 through
        /// cy6 to cylinder indexes 0 through 5.
        /// </summary>
        public ToggleCylinderButton _toggleBtnCy1 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy1);
        public ToggleCylinderButton _toggleBtnCy4 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy4);
        public ToggleCylinderButton _toggleBtnCy2 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy2);
        public ToggleCylinderButton _toggleBtnCy5 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy5);
        public ToggleCylinderButton _toggleBtnCy3 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy3);
        public ToggleCylinderButton _toggleBtnCy6 => FindViewById<ToggleCylinderButton>(Resource.Id.diag_test_cyl_cutout_cy6);

        /// <summary>
        /// While QuitTestCommand can execute, Back runs that command instead of closing the
        /// activity. Otherwise the default navigation happens.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_viewModel.QuitTestCommand.CanExecute(null))
            {
                _viewModel.QuitTestCommand.Execute(null);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.TopBar, menu);
            // Support-library menu builders hide icons of overflow items by default, so this turns
            // them on when that builder type is used.
            if (menu is Android.Support.V7.View.Menu.MenuBuilder systemMenu)
            {
                systemMenu.SetOptionalIconsVisible(true);
            }
            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.diag_test_cylinder_cutout);
            _topbarImage.SetImageResource(Resource.Drawable.LList_header);
            _topbarTitle.Text = _viewModel.Title;
            _topbarVin.Text = _viewModel.Vin;
            // Gives the view model the test passed with the Intent before OnStart runs the
            // view-model lifecycle commands.
            _viewModel.Test = base.TestManager.GetAndRemoveParameter<DiagnosticTest>(Intent);
            // One-way binding: changes to Description update the text view.
            _bindings.Add(this.SetBinding(() => _viewModel.Description, () => _descriptionTv.Text));
            // All six buttons share one handler, which tells them apart by comparing the sender.
            _toggleBtnCy1.Click += ToggleButtonCylinder_Click;
            _toggleBtnCy2.Click += ToggleButtonCylinder_Click;
            _toggleBtnCy3.Click += ToggleButtonCylinder_Click;
            _toggleBtnCy4.Click += ToggleButtonCylinder_Click;
            _toggleBtnCy5.Click += ToggleButtonCylinder_Click;
            _toggleBtnCy6.Click += ToggleButtonCylinder_Click;
        }

        protected override void OnStart()
        {
            base.OnStart();
           

            // Runs before NumberOfCylinders is read below, so the button layout uses the count as
            // it is after this command.
            _viewModel.ViewWillAppearCommand.Execute(null);

            // Buttons above the cylinder count are Gone. For example, a count of 4 hides cy5 and
            // cy6, and a count of 0 hides every button.
            _toggleBtnCy1.Visibility = _viewModel.NumberOfCylinders >= 1 ? ViewStates.Visible : ViewStates.Gone;
            _toggleBtnCy2.Visibility = _viewModel.NumberOfCylinders >= 2 ? ViewStates.Visible : ViewStates.Gone;
            _toggleBtnCy3.Visibility = _viewModel.NumberOfCylinders >= 3 ? ViewStates.Visible : ViewStates.Gone;
            _toggleBtnCy4.Visibility = _viewModel.NumberOfCylinders >= 4 ? ViewStates.Visible : ViewStates.Gone;
            _toggleBtnCy5.Visibility = _viewModel.NumberOfCylinders >= 5 ? ViewStates.Visible : ViewStates.Gone;
            _toggleBtnCy6.Visibility = _viewModel.NumberOfCylinders >= 6 ? ViewStates.Visible : ViewStates.Gone;
            // For four cylinders the grid becomes two by two: cy2 moves to row 1 column 0, cy3 to
            // row 0 column 1, and cy4 to row 1 column 1. The 1.0 column weight shares the width
            // between columns.
            if (_viewModel.NumberOfCylinders == 4)
            {
                var rowSpec = GridLayout.InvokeSpec(1, GridLayout.Fill);
                var columnSpec = GridLayout.InvokeSpec(0, 1.0f);
                var layoutParams = _toggleBtnCy2.LayoutParameters as GridLayout.LayoutParams;
                layoutParams.RowSpec = rowSpec;
                layoutParams.ColumnSpec = columnSpec;

                rowSpec = GridLayout.InvokeSpec(0, GridLayout.Fill);
                columnSpec = GridLayout.InvokeSpec(1, 1.0f);
                layoutParams = _toggleBtnCy3.LayoutParameters as GridLayout.LayoutParams;
                layoutParams.RowSpec = rowSpec;
                layoutParams.ColumnSpec = columnSpec;

                // Reuses the column-1 spec built for cy3, so cy4 sits under it.
                rowSpec = GridLayout.InvokeSpec(1, GridLayout.Fill);
                layoutParams = _toggleBtnCy4.LayoutParameters as GridLayout.LayoutParams;
                layoutParams.RowSpec = rowSpec;
                layoutParams.ColumnSpec = columnSpec;

                // The layout params are changed in place rather than set again, so the grid has to
                // be asked to lay out again.
                _parentView.RequestLayout();
            }

            //Datapoint Listview Adapter
            _datapointLv.Adapter =  _viewModel.Datapoints.GetAdapter(GetDatapointAdapter);

            // Paired with the unsubscriptions in OnStop, which keeps repeated start/stop cycles
            // from attaching the handlers twice.
            _viewModel.ToggleCylinderResponseReceived += Vm_ToggleCylinderResponseReceived;
            _viewModel.ValueChanged += Vm_ValueChanged;

        }

        protected override void OnResume()
        {
            base.OnResume();
            // The four lifecycle overrides call base first and then send the matching view-model
            // command.
            _viewModel.ViewDidAppearCommand.Execute(null);
        }

        protected override void OnPause()
        {
            base.OnPause();
            _viewModel.ViewWillDisappearCommand.Execute(null);
        }

        protected override void OnStop()
        {
            base.OnStop();
            _viewModel.ViewDidDisappearCommand.Execute(null);
            _viewModel.ToggleCylinderResponseReceived -= Vm_ToggleCylinderResponseReceived;
            _viewModel.ValueChanged -= Vm_ValueChanged;
        }
        
        /// <summary>
        /// Depth-first: sets the view itself, then recurses into every child of a ViewGroup, so
        /// nested controls follow the grid's state.
        /// </summary>
        static void SetViewAndChildrenEnabled(View view, bool enabled)
        {
            view.Enabled = enabled;
            if (view is ViewGroup group)
            {
                if( group != null)
                {
                    for (int i = 0; i < group.ChildCount; ++i)
                    {
                        SetViewAndChildrenEnabled(group.GetChildAt(i), enabled);
                    }
                }
            }
        }
        private void ToggleButtonCylinder_Click(object sender, System.EventArgs e)
        {
            ((ToggleCylinderButton)sender).Selected = true;
            // Blocks further clicks on the grid while a toggle is pending.
            // Vm_ToggleCylinderResponseReceived enables it again.
            SetViewAndChildrenEnabled(_parentView, false);
            // The index sent is zero-based, so cy1 sends 0 and cy6 sends 5.
            if (sender == _toggleBtnCy1) { _viewModel.ToggleCylinderCommand.Execute(0); return; }
            if (sender == _toggleBtnCy2) { _viewModel.ToggleCylinderCommand.Execute(1); return; }
            if (sender == _toggleBtnCy3) { _viewModel.ToggleCylinderCommand.Execute(2); return; }
            if (sender == _toggleBtnCy4) { _viewModel.ToggleCylinderCommand.Execute(3); return; }
            if (sender == _toggleBtnCy5) { _viewModel.ToggleCylinderCommand.Execute(4); return; }
            if (sender == _toggleBtnCy6) { _viewModel.ToggleCylinderCommand.Execute(5); return; }
        }


        /// <summary>
        /// Applies a toggle result. For indexes 0 to 5, a button ends checked when its cylinder is
        /// not enabled. For example, Cylinder 2 with Enabled false checks cy3. In every case the
        /// pending Selected mark is cleared.
        /// </summary>
        private void Vm_ToggleCylinderResponseReceived(object sender, CylinderState e)
        {
            switch (e.Cylinder)
            {
                case 0:
                    _toggleBtnCy1.Checked = !e.Enabled;
                    _toggleBtnCy1.Selected = false;
                    break;
                case 1:
                    _toggleBtnCy2.Checked = !e.Enabled;
                    _toggleBtnCy2.Selected = false;
                    break;
                case 2:
                    _toggleBtnCy3.Checked = !e.Enabled;
                    _toggleBtnCy3.Selected = false;
                    break;
                case 3:
                    _toggleBtnCy4.Checked = !e.Enabled;
                    _toggleBtnCy4.Selected = false;
                    break;
                case 4:
                    _toggleBtnCy5.Checked = !e.Enabled;
                    _toggleBtnCy5.Selected = false;
                    break;
                case 5:
                    _toggleBtnCy6.Checked = !e.Enabled;
                    _toggleBtnCy6.Selected = false;
                    break;
                // Index -1 covers all cylinders. Enabled true unchecks every button, and Enabled
                // false leaves each Checked state unchanged.
                case -1:
                    if (e.Enabled)
                    {
                        _toggleBtnCy1.Checked = false;
                        _toggleBtnCy2.Checked = false;
                        _toggleBtnCy3.Checked = false;
                        _toggleBtnCy4.Checked = false;
                        _toggleBtnCy5.Checked = false;
                        _toggleBtnCy6.Checked = false;
                    }

                    _toggleBtnCy1.Selected = false;
                    _toggleBtnCy2.Selected = false;
                    _toggleBtnCy3.Selected = false;
                    _toggleBtnCy4.Selected = false;
                    _toggleBtnCy5.Selected = false;
                    _toggleBtnCy6.Selected = false;
                    break;
            }

            // Runs for any index, including values no case matches, so the grid never stays
            // disabled after a response arrives.
            SetViewAndChildrenEnabled(_parentView, true);
        }

        /// <summary>
        /// Refreshes only the row that changed, and only if it is on screen. A model not found
        /// gives -1, which is below any first position, so the method returns early.
        /// </summary>
        void Vm_ValueChanged(object sender, DatapointModel e)
        {
            var index = _viewModel.Datapoints.IndexOf(e);
            int firstPos = _datapointLv.FirstVisiblePosition;
            int lastPos = _datapointLv.LastVisiblePosition;
            if (index < firstPos || index > lastPos)
            {
                return;
            }
            // The child index counts from the first visible row. For example, with first position
            // 3 and index 5, this takes child 2.
            var child = _datapointLv.GetChildAt(index - firstPos);
            if (child == null)
                return;
            // Passes the existing row as convertView, so GetDatapointAdapter rewrites its text in
            // place. The return value is not needed.
            _datapointLv.Adapter.GetView(index, child, _datapointLv);
        }

        /// <summary>
        /// Adapter callback: inflates datapoint_item only when no recycled view is given, then
        /// fills the title and the value with its unit.
        /// </summary>
        View GetDatapointAdapter(int position, DatapointModel datapointModel, View convertView)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.Inflate(Resource.Layout.datapoint_item, null);
            }
            convertView.FindViewById<TextView>(Resource.Id.datapoint_item_title).Text = datapointModel.LongDescription;
            convertView.FindViewById<TextView>(Resource.Id.datapoint_item_value).Text = datapointModel.ValueWithUnit;

            return convertView;
        }
    }
}
