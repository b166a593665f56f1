/*
 * Shows one datapoint's current, minimum and maximum values under a toolbar whose title and Vin
 * come from ModuleDataMonitorDetailViewModel. OnCreate takes the datapoint from the launching
 * intent, caches the three value views and shows the initial values. While the activity is
 * started, it listens to the view model's ValueChanged event and redraws the values on each
 * change. The lifecycle callbacks run the view model's appear and disappear commands, and the
 * options menu inflates the help menu with its icons shown.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using Android.Content.PM;
using Android.Views;
using Android.Content.Res;
using Android.Support.V7.View.Menu;

namespace Torlalor.Mobile.Droid.Activities
{
	// Naming voilation exception here since this is basically a type of view (ViewController) and so is most fitting to call this an 'Activity'.
	[Activity(Label = "ModuleDataMonitorDetailActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    class ModuleDataMonitorDetailActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel { get { return ViewModel; } }
        /// <summary>
        /// Read from App.ViewModelLocator on every access, so all uses here share whatever instance
        /// the locator holds.
        /// </summary>
        public ModuleDataMonitorDetailViewModel ViewModel { get { return App.ViewModelLocator.ModuleDataMonitorDetailViewModel; } }
        /// <summary>
        /// These three views are cached in OnCreate, and UpdateValues needs them set before it
        /// runs.
        /// </summary>
        TextView Value_TextView;
        TextView MinValue_TextView;
        TextView MaxValue_TextView;
        public TextView DatapointDescription_TextView { get { return FindViewById<TextView>(Resource.Id.datapointDescription); } }

	    public override bool OnCreateOptionsMenu(IMenu menu)
	    {
	        MenuInflater.Inflate(Resource.Menu.help_menu, menu);

	        // enables showing of icons on popup menu
	        var menuBuilder = menu as MenuBuilder;
            // The as-cast yields null when the menu is not a MenuBuilder, and in that case the
            // icons are not forced visible.
            if(menuBuilder != null)
                menuBuilder.SetOptionalIconsVisible(true);

            // Returning true lets the menu be shown.
            return true;
	    }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ModuleDataMonitorDetailLayout);
            // This must run before UpdateValues, which reads ViewModel.Datapoint.
            ViewModel.Datapoint = Extras.GetAndRemoveParameter<DatapointModel>(Intent);
            MenuButton_ImageView.SetImageResource(Resource.Drawable.menu_button_background);
            ToolbarTitle_TextView.Text = ViewModel.Title;
            ToolbarVin_TextView.Text = ViewModel.Vin;

            Value_TextView = FindViewById<TextView>(Resource.Id.value);
            MinValue_TextView = FindViewById<TextView>(Resource.Id.minValue);
            MaxValue_TextView = FindViewById<TextView>(Resource.Id.maxValue);

            UpdateValues(ViewModel.Datapoint);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The command runs before the description is read, so the text reflects the view
            // model's state after the command.
            ViewModel.ViewWillAppearCommand.Execute(null);
            DatapointDescription_TextView.Text = ViewModel.DatapointDescription;
            // The handler is added in OnStart and removed in OnStop, so each started period holds
            // one subscription and no updates arrive while the activity is stopped.
            ViewModel.ValueChanged += Vm_ValueChanged;
        }

        protected override void OnPause()
        {
            base.OnPause();

            // ViewWillDisappear runs here in OnPause and ViewDidDisappear runs in OnStop, one for
            // each stage of leaving the screen.
            ViewModel.ViewWillDisappearCommand.Execute(null);
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel.ViewDidDisappearCommand.Execute(null);

            ViewModel.ValueChanged -= Vm_ValueChanged;
        }

        void UpdateValues(DatapointModel datapoint)
        {
            // A null datapoint leaves the previously shown text in place.
            if (datapoint != null)
            {
                Value_TextView.Text = datapoint.Value;
                MinValue_TextView.Text = datapoint.MinValue;
                MaxValue_TextView.Text = datapoint.MaxValue;
            }
        }

        /// <summary>
        /// The event argument is the updated datapoint, passed straight to UpdateValues.
        /// </summary>
        void Vm_ValueChanged(object sender, DatapointModel e)
        {
            UpdateValues(e);
        }
    }
}
