/*
 * Shows a fixed five-row menu for one module and sends each tapped row to the matching command on
 * the module overview view model. OnCreate stores the module passed in the intent on the view
 * model, fills the header and hooks up the row clicks. OnStart then builds a new adapter that
 * reads that module and the fault counts. Each lifecycle callback runs its base method first and
 * then the matching view-model command. The order of the adapter's items array must match the
 * positions in ListView_ItemClick, because the click handler dispatches by index alone.
 */
using Android.OS;
using Android.Support.V7.View.Menu;
using Android.Views;
using Android.Widget;

using Torlalor.Mobile.ViewModel;
using Android.Support.V7.App;
using Torlalor.Mobile.Localization;

namespace Torlalor.Mobile.Droid.Activities
{
    [Android.App.Activity(Label = "ModuleOverviewActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ModuleOverviewActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel => Vm;
        /// <summary>
        /// The view model is read through the locator on every access; the activity keeps no
        /// reference of its own.
        /// </summary>
        public ModuleOverviewViewModel Vm => App.ViewModelLocator.ModuleOverviewViewModel;
        /// <summary>
        /// Looked up on every access, so it returns the list only after SetContentView has run in
        /// OnCreate.
        /// </summary>
        public ListView ModuleSelectionListView => FindViewById<ListView>(Resource.Id.ModuleSelection);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.activity_module_entry, menu);

            // Overflow menus built by the support library hide item icons unless this is set; any
            // other menu type keeps its default behaviour.
            if (menu is MenuBuilder builder)
            {
                builder.SetOptionalIconsVisible(true);
            }

            return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_module_overview);

            // The module has to be set before the header text is read and before OnStart builds
            // the adapter, whose dataplate row reads Module.Model and Module.SerialNumber.
            this.Vm.Module = this.Intent.GetAndRemoveParameter<Torlalor.Mobile.Model.ModuleModel>();
            this.bb_home_icon.SetImageResource(Resource.Drawable.header_icon_overview);

            this.TxtModuleName.Text = Vm.ModuleDescription;
            this.TxtVin.Text = Vm.Vin;
            // Subscribed once per activity instance in OnCreate, unlike the adapter, which is
            // replaced on every start.
            this.ModuleSelectionListView.ItemClick += this.ListView_ItemClick;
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
            // A fresh adapter on every start rebinds the rows, including the fault counts,
            // whenever the screen becomes visible again.
            this.ModuleSelectionListView.Adapter = new ModuleSelectionsAdapter(this, Vm);
        }

        protected override void OnStop()
        {
            base.OnStop();
            Vm.ViewDidDisappearCommand.Execute(null);
        }

        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The positions follow the adapter's items order: 0 dataplate, 1 faults, 2 data
            // monitor, 3 diagnostics, 4 trip information. Any other position falls through and
            // does nothing.
            switch (e.Position)
            {
                case 0:
                    this.Vm.ShowModuleDataplateCommand.Execute(null);
                    break;
                case 1:
                    this.Vm.ShowModuleFaultsCommand.Execute(null);
                    break;
                case 2:
                    this.Vm.ShowModuleDataMonitorCommand.Execute(null);
                    break;
                case 3:
                    this.Vm.ShowModuleDiagnosticTestsCommand.Execute(null);
                    break;
                case 4:
                    this.Vm.ShowModuleTripInformationCommand.Execute(null);
                    break;
            }
        }

        class ModuleSelectionsAdapter : BaseAdapter<object>
        {
            /// <summary>
            /// The localized strings act both as the row data and as the keys GetView uses to pick
            /// how a row is built.
            /// </summary>
            readonly string[] items;
            readonly AppCompatActivity context;
            readonly ModuleOverviewViewModel viewModel;

            public ModuleSelectionsAdapter(AppCompatActivity context, ModuleOverviewViewModel vm)
            {
                this.context = context;
                this.viewModel = vm;
                this.items = new[] { Localization.Resources.ModuleOverview_Dataplate, Localization.Resources.ModuleOverview_Faults, Localization.Resources.ModuleOverview_DataMonitor, Localization.Resources.ModuleOverview_Diagnostics, Localization.Resources.ModuleOverview_TripInfo };
            }
            public override object this[int position] =>  items[position];
            public override int Count => items.Length;
            /// <summary>
            /// Each row's id is its position, which is enough for a list that never changes.
            /// </summary>
            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A new row is inflated on every call and convertView is ignored, so a row never
                // carries state from an earlier binding.
                convertView = context.LayoutInflater.Inflate(Resource.Layout.item_modulemenu, parent, false);

                var nameTextView = convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionTextView);
                var iconImage = convertView.FindViewById<ImageView>(Resource.Id.ItemModuleMenuImageView);
                string text = items[position];
                // The row type comes from comparing the text with the resource strings in order,
                // and the first match wins. If two of those strings were equal, the later branch
                // could never run. Text that matches none leaves the row as the layout defines it.
                if (text == Localization.Resources.ModuleOverview_Dataplate)
                {
                    nameTextView.Text = context.GetString(Resource.String.ModuleOverview_DataplateHeader);
                    iconImage.SetImageResource(Resource.Drawable.overview_dataplate);
                    convertView.FindViewById<LinearLayout>(Resource.Id.llDescription).Visibility = ViewStates.Visible;
                    convertView.FindViewById<LinearLayout>(Resource.Id.llFaultsTable).Visibility = ViewStates.Gone;

                    var modelTextView = convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionModelValueTextView);
                    var modelMissingTextView = convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionModelMissingTextView);
                    var serialNumberTextView = convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionSerialNumberValueTextView);
                    var serialNumberMissingTextView = convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionSerialNumberMissingTextView);
                    modelTextView.Text = viewModel.Module.Model;
                    // A null or empty model hides the value and shows the missing label instead.
                    // For example, Model "" sets the value to Gone and the missing label to
                    // Visible. SerialNumber is handled the same way below.
                    modelTextView.Visibility = string.IsNullOrEmpty(viewModel.Module.Model) ? ViewStates.Gone : ViewStates.Visible;
                    modelMissingTextView.Visibility = string.IsNullOrEmpty(viewModel.Module.Model) ? ViewStates.Visible : ViewStates.Gone;
                    serialNumberTextView.Text = viewModel.Module.SerialNumber;
                    serialNumberTextView.Visibility = string.IsNullOrEmpty(viewModel.Module.SerialNumber) ? ViewStates.Gone : ViewStates.Visible;
                    serialNumberMissingTextView.Visibility = string.IsNullOrEmpty(viewModel.Module.SerialNumber) ? ViewStates.Visible : ViewStates.Gone;
                }
                else if (text == Localization.Resources.ModuleOverview_Faults)
                {
                    nameTextView.Text = context.GetString(Resource.String.ModuleOverview_FaultsHeader);
                    convertView.FindViewById<LinearLayout>(Resource.Id.llFaultsTable).Visibility = ViewStates.Visible;
                    iconImage.SetImageResource(Resource.Drawable.overview_faults);
                    // The active and inactive fault counts come from the view model at bind time,
                    // so they are current only as of the last time the adapter drew the row.
                    convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionActivefaultsValueTextView).Text = viewModel.ActiveFaultCount.ToString();
                    convertView.FindViewById<TextView>(Resource.Id.ModuleSelectionInactivefaultsValueTextView).Text = viewModel.InactiveFaultCount.ToString();
                    convertView.FindViewById<LinearLayout>(Resource.Id.llDescription).Visibility = ViewStates.Gone;
                }
                else if (text == Localization.Resources.ModuleOverview_DataMonitor)
                {
                    // The data monitor, diagnostics and trip rows show only a header and an icon,
                    // so both the description block and the faults table are hidden.
                    nameTextView.Text = context.GetString(Resource.String.ModuleOverview_DataMonitorHeader);
                    iconImage.SetImageResource(Resource.Drawable.overview_datamonitor);
                    convertView.FindViewById<LinearLayout>(Resource.Id.llFaultsTable).Visibility = ViewStates.Gone;
                    convertView.FindViewById<LinearLayout>(Resource.Id.llDescription).Visibility = ViewStates.Gone;
                }
                else if (text == Localization.Resources.ModuleOverview_Diagnostics)
                {
                    nameTextView.Text = context.GetString(Resource.String.ModuleOverview_DiagnosticsHeader);
                    iconImage.SetImageResource(Resource.Drawable.overview_diagnostics);
                    convertView.FindViewById<LinearLayout>(Resource.Id.llFaultsTable).Visibility = ViewStates.Gone;
                    convertView.FindViewById<LinearLayout>(Resource.Id.llDescription).Visibility = ViewStates.Gone;

                }
                else if (text == Localization.Resources.ModuleOverview_TripInfo)
                {
                    nameTextView.Text = context.GetString(Resource.String.ModuleOverview_TripInformationHeader);
                    iconImage.SetImageResource(Resource.Drawable.overview_triplogs);
                    convertView.FindViewById<LinearLayout>(Resource.Id.llFaultsTable).Visibility = ViewStates.Gone;
                    convertView.FindViewById<LinearLayout>(Resource.Id.llDescription).Visibility = ViewStates.Gone;
                }
                return convertView;
            }
        }
    }
}
