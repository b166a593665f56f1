/*
 * Shows a list whose first row is a nameplate entry built from the view model's VIN and whose
 * remaining rows are the view model's modules, and sends a tapped row to either the dataplate
 * command or the module overview command. Lifecycle callbacks forward to view model commands in
 * order: will-appear on start, did-appear on resume, will-disappear on pause and did-disappear on
 * stop. The list is rebuilt with a fresh adapter on every OnStart, while the header text and the
 * click handler are set once in OnCreate. The nested adapter picks one of two row layouts from
 * each item's type.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
  [Activity (Label = "EquipmentSummaryActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]      
    internal class EquipmentSummaryActivity : TorlalorActivity
    {
        /// <summary>
        /// Every access reads the shared locator, so the activity keeps no reference of its own to
        /// the view model.
        /// </summary>
        public EquipmentSummaryViewModel SummaryViewModel
        {
            get { return App.ViewModelLocator.EquipmentSummaryViewModel; }
        }

        /// <summary>
        /// Looked up on each access, so this is only valid after SetContentView has run in
        /// OnCreate.
        /// </summary>
        public ListView EquipmentList
        {
            get { return FindViewById<ListView> (Resource.Id.equipment_summary_list); }
        }

        public TextView HeaderText
        {
            get { return FindViewById<TextView> (Resource.Id.equipment_summary_model); }
        }


        public override TorlalorViewModel BaseViewModel
        {
            get { return SummaryViewModel; }
        }

        /// <summary>
        /// Returning false tells the base activity that back navigation is not allowed from this
        /// screen.
        /// </summary>
        public override bool AllowBackNavigation()
        {
            return false;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.actionbar_secondary_menu, menu);
            // The cast is needed to reach SetOptionalIconsVisible; if the menu is another type the
            // icons step is skipped, but the menu is still shown because true is returned.
            var castMenu = menu as Android.Support.V7.View.Menu.MenuBuilder;

            if (castMenu != null)
            {
                castMenu.SetOptionalIconsVisible(true);
            }

          return true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView (Resource.Layout.activity_equipment_summary);

            // The shared header layout contains a camera button that this screen hides.
            FindViewById<ImageView> (Resource.Id.torlalor_header_camera).Visibility = ViewStates.Gone;

            // Set once here, so a VIN change while the activity stays alive is not reflected in
            // the header.
            HeaderText.Text = SummaryViewModel.Vin;

            // Subscribed once in OnCreate, so the handler is not added again on each OnStart.
            EquipmentList.ItemClick += ListView_ItemClick;

          TorlalorHeader.Text = SummaryViewModel.Title;
        }

        protected override void OnPause()
        {
            base.OnPause();
            SummaryViewModel.ViewWillDisappearCommand.Execute (null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SummaryViewModel.ViewDidAppearCommand.Execute (null);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The view model is notified before the list is read from it.
            SummaryViewModel.ViewWillAppearCommand.Execute (null);

            // Typed as object because the list mixes one EquipmentDataplateItem with module
            // models; with two modules there are three rows, with the nameplate at position 0 and
            // the modules at 1 and 2.
            var equipmentDataplateItems = new List<object> ();

            equipmentDataplateItems.Add (new EquipmentDataplateItem (SummaryViewModel.Vin));

            equipmentDataplateItems.AddRange (SummaryViewModel.Modules);

            // A new adapter replaces the old one on every start, so module changes made while the
            // activity was stopped appear when it returns.
            EquipmentList.Adapter = new EquipmentAdapter (this, equipmentDataplateItems.ToArray ());
        }

        protected override void OnStop()
        {
            base.OnStop();
            SummaryViewModel.ViewDidDisappearCommand.Execute (null);
        }

        private void ListView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions match the adapter's array, so the ListView position indexes the same item
            // that was drawn.
            var selectedItem = ((EquipmentAdapter)EquipmentList.Adapter) [e.Position];

            if (selectedItem is EquipmentDataplateItem)
            {
                SummaryViewModel.ShowEquipmentDataplateCommand.Execute (null);
            }
            else
            {
                // Rows that are not the nameplate entry are module models, and the selected module
                // is passed to the overview command.
                var module = selectedItem as ModuleModel;
                SummaryViewModel.ShowModuleOverviewCommand.Execute (module);
            }
        }


        /// <summary>
        /// Adapter over a fixed array; it declares two view types so the ListView only hands back a
        /// recycled row of the same type.
        /// </summary>
        private class EquipmentAdapter : BaseAdapter<object>
        {
            readonly object[] _items;
            readonly Activity _context;

            public EquipmentAdapter(Activity context, object[] items)
            {
                _context = context;
                _items = items;
            }

            public override object this[int position]
            {
                get { return _items[position]; }
            }

            public override int Count
            {
                get { return _items.Length; }
            }

            public override int ViewTypeCount
            {
                // Counts the enum members, which gives 2; this must cover every value
                // GetItemViewType returns, here 0 and 1.
                get { return Enum.GetValues (typeof (ViewType)).Length; }
            }

            public override long GetItemId(int position)
            {
                // The position serves as the id because the array never changes within one
                // adapter.
                return position;
            }

            public override int GetItemViewType(int position)
            {
                // Any item that is not a ModuleModel is treated as the nameplate row.
                return _items [position] is ModuleModel ? (int)ViewType.Module : (int)ViewType.Dataplate;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var viewType = (ViewType) GetItemViewType(position);

                // A non-null convertView is a recycled row; because the view types are declared,
                // it already has the layout for this viewType.
                if (convertView == null)
                {
                    convertView = viewType == ViewType.Module
                        ? _context.LayoutInflater.Inflate(Resource.Layout.equipment_summary_item, parent, false)
                        : _context.LayoutInflater.Inflate(Resource.Layout.equipment_summary_dataplate_item, parent, false);
                }

                // Every field is written on each call, because a recycled row still shows the
                // values of the row it last displayed.
                if (viewType == ViewType.Module)
                {
                    var image = convertView.FindViewById<ImageView> (Resource.Id.equipment_item_image);
                    var descriptionTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_item_description);
                    var modelLabelTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_item_model_label);
                    var modelTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_item_model);
                    var serialLabelTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_item_serial_label);
                    var serialTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_item_serial);

                    var module = (ModuleModel) _items [position];

                    image.SetImageResource (Resource.Drawable.engine);
                    descriptionTextView.Text = module.Description;

                    modelTextView.Text = module.Model;
                    // Label and value are hidden together when the model is null or empty, so no
                    // empty label is left behind.
                    modelLabelTextView.Visibility = string.IsNullOrEmpty (module.Model) ? ViewStates.Gone : ViewStates.Visible;
                    modelTextView.Visibility = string.IsNullOrEmpty (module.Model) ? ViewStates.Gone : ViewStates.Visible;

                    serialTextView.Text = module.SerialNumber;
                    serialLabelTextView.Visibility = string.IsNullOrEmpty (module.SerialNumber) ? ViewStates.Gone : ViewStates.Visible;
                    serialTextView.Visibility = string.IsNullOrEmpty (module.SerialNumber) ? ViewStates.Gone : ViewStates.Visible;
                }
                else
                {
                    var typeTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_dataplate_item_type_textview);
                    var vinTextView = convertView.FindViewById<TextView> (Resource.Id.equipment_dataplate_item_vin_textview);

                    var item = (EquipmentDataplateItem) _items [position];

                    // The nameplate row shows a localized title and the VIN after a localized
                    // label, joined by one space.
                    typeTextView.Text = _context.GetString (Resource.String.Nameplate);
                    vinTextView.Text = string.Format ("{0} {1}", _context.GetString (Resource.String.VIN), item.Vin);
                }

                return convertView;
            }

            /// <summary>
            /// These values are the view type ids returned to the ListView, so they must stay in
            /// the range 0 to ViewTypeCount minus 1.
            /// </summary>
            private enum ViewType
            {
                Dataplate = 0,
                Module = 1
            }
        }

        /// <summary>
        /// Marker type that lets the adapter and the click handler tell the nameplate row apart
        /// from module rows in the mixed list.
        /// </summary>
        private class EquipmentDataplateItem
        {
            public EquipmentDataplateItem(string vin)
            {
                Vin = vin;
            }

            public string Vin { get; private set; }
        }
    }
}
