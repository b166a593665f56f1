#pragma warning disable 1591

namespace Torlalor.Mobile.Droid.Activities
{
	using Android.App;
	using Android.OS;

	using GalaSoft.MvvmLight.Helpers;

	using Torlalor.Mobile.ViewModel;
	using GalaSoft.MvvmLight.Views;
	using Android.Support.V7.View.Menu;
	using Android.Views;
	using Torlalor.Mobile.Model;
	using Android.Widget;
	using System;

	/// <summary>
	/// Screen listing one module's faults; the module is read from the launching intent in
	/// OnCreate, so the intent must carry a ModuleModel.
	/// </summary>
	[Activity(Label="ModuleFaultsActivity", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
	internal class ModuleFaultsActivity : TorlalorActivity
	{
		public override TorlalorViewModel BaseViewModel 
		{
			get 
			{
				return ViewModel;
			}
		}

		public ModuleFaultsViewModel ViewModel
		{
			get { return App.ViewModelLocator.ModuleFaultsViewModel; }
		}

		private bool paused;

		public TorlalorButton ClearFaultsButton
		{
			get { return FindViewById<TorlalorButton>(Resource.Id.button_clear_faults); }
		}

		public ListView ListView
		{
			get { return FindViewById<ListView>(Resource.Id.list_view); }
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			MenuInflater.Inflate (Resource.Menu.menu_clear_faults, menu);
			MenuBuilder builderMenu = menu as MenuBuilder;
			if (builderMenu != null) 
			{
				builderMenu.SetOptionalIconsVisible (true);
			}
			return true;
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.ModuleFaultsActivity);

			// The parameter is removed from the intent as it is read, so it is consumed once per
			// creation.
			ViewModel.Module = this.Intent.GetAndRemoveParameter<ModuleModel>();

			TitleBarImageView.SetImageResource(Resource.Drawable.ic_faults_white_32dp);
			TitleBarTextView.Text = ViewModel.Title;

			Tag.Text = ViewModel.Vin;

			ListView.ItemClick += ListView_ItemClick;

			ClearFaultsButton.SetCommand("Click", ViewModel.ClearFaultsCommand);
		}

		protected override void OnStop()
		{
			base.OnStop();
			paused = false;

			ViewModel.ViewDidDisappearCommand.Execute(null);
		}

		protected override void OnPause()
		{
			base.OnPause();

			ViewModel.ViewWillDisappearCommand.Execute(null);
			paused = true;

			// Unwire the StatusChanged event
			ViewModel.StatusChanged -= Vm_StatusChanged;
		}

		protected override void OnStart()
		{
			base.OnStart();

			ViewModel.ViewWillAppearCommand.Execute(null);

			// The type check is against this activity's runtime type, so it only skips the adapter
			// if a subclass is one of those two activities.
			if(this.GetType().ToString() != typeof(UpdateRequiredActivity).ToString() && this.GetType().ToString() != typeof(PleaseWaitActivity).ToString())
			{

				// Show the Faults
				ListView.Adapter = ViewModel.Faults.GetAdapter(GetFaultAdapter);

			}

			// Attach itself to the StatusChanged event
			ViewModel.StatusChanged += Vm_StatusChanged;
		}

		protected override void OnResume() 
		{
			base.OnResume ();
			// After a pause without a stop, what OnPause released is taken up again here (OnStart
			// does it after a stop).
			if (paused)
			{
				paused = false;
				ViewModel.ViewWillAppearCommand.Execute(null);
				ViewModel.StatusChanged += Vm_StatusChanged;
			}
			ViewModel.ViewDidAppearCommand.Execute(null);
		}

		/// <summary>
		/// Row factory for the adapter; it reuses convertView when given, so every field must be
		/// set on each call to avoid stale values from a recycled row.
		/// </summary>
		private View GetFaultAdapter(int position, FaultModel fault, View convertView)
		{
			View retval = convertView;
			if (retval == null) 
			{
				retval = LayoutInflater.Inflate(Resource.Layout.FaultItemView, null);
			}

			var lblID = retval.FindViewById<TextView>(Resource.Id.fault_id);
			var lblDesc = retval.FindViewById<TextView>(Resource.Id.fault_desc);
			var lblOccurrences = retval.FindViewById<TextView>(Resource.Id.fault_occurrences);
			var lblStatus = retval.FindViewById<TextView>(Resource.Id.fault_status);
			var status = retval.FindViewById<FaultStatusIndicator>(Resource.Id.fault_status_indicator);

			lblID.Text = fault.Id;
			lblDesc.Text = string.Format("{0} {1}", fault.Description, fault.FmiDescription);
			// An empty or null count shows "-" rather than a blank cell.
			lblOccurrences.Text = string.IsNullOrEmpty(fault.Occurrences) ? "-" : fault.Occurrences;
			lblStatus.Text = fault.IsActive ? GetString(Resource.String.fault_status_active) : GetString(Resource.String.fault_status_stored);
			status.IsActiveFault = fault.IsActive;

			return retval;
		}


		private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Clicks are ignored unless this activity is the current one.
			if (AppCompatActivityBase.CurrentActivity == this)
			{
				FaultModel fault = ViewModel.Faults[e.Position];
				ViewModel.FaultSelectedCommand.Execute(fault);
			}
		}

		/// <summary>
		/// Refreshes a single visible row in place instead of rebinding the whole list.
		/// </summary>
		private void Vm_StatusChanged(object sender, FaultModel e)
		{
			int index = ViewModel.Faults.IndexOf(e);

			// Check whether the row which needs updating is shown on the screen or whether you have scrolled up/down the list. If it is not shown, return
			int firstListItemPosition = ListView.FirstVisiblePosition;
			int lastListItemPosition = ListView.LastVisiblePosition;
			// A fault not in the collection gives index -1, which falls below the first visible
			// position and is ignored.
			if(index < firstListItemPosition || index > lastListItemPosition)
			{
				return;
			}

			// For the current item that has changed,
			// Get the ListView element
			// Get the actual LIST item (not an element, the whole row) where the child/element was located
			// Just call GetView, and Android knows what to do, and updates this current child/element
			int listItemIndex = index - firstListItemPosition; 
			View childElement = ListView.GetChildAt(listItemIndex);
			if(childElement != null)
			{
				// GetView is handed the existing row as convertView, so it rewrites that row's
				// fields directly.
				ListView.Adapter.GetView(index, childElement, ListView);
			}
		}
	}
}
#pragma warning restore 1591
