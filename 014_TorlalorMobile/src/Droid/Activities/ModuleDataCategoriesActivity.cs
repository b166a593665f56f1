/*
 * Lists the categories of one module and sends a tapped category to the view model's
 * CategorySelectedCommand. OnCreate takes the module from the launching intent and stores it on
 * the shared ModuleDataCategoriesViewModel before filling the header from that view model. OnStart
 * binds the list only when a module is present. The start, resume, pause and stop callbacks each
 * run the matching appear or disappear command.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ModuleDataCategoriesActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class ModuleDataCategoriesActivity : TorlalorActivity
    {
        /// ------------------------------------------------------------------------------------
        public override TorlalorViewModel BaseViewModel { get { return VM; } }

        /// ------------------------------------------------------------------------------------
        private ModuleDataCategoriesViewModel VM
        {
            // The view model is shared through App.ViewModelLocator, so Module set here stays on
            // the locator's instance.
            get { return App.ViewModelLocator.ModuleDataCategoriesViewModel; }
        }

        /// ------------------------------------------------------------------------------------
        public ListView DatapointList { get { return FindViewById<ListView>(Resource.Id.DatapointList); } }

        /// ------------------------------------------------------------------------------------
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.group_menu, menu);
            // Icons are forced visible only when the menu is a support MenuBuilder.
            if (menu is Android.Support.V7.View.Menu.MenuBuilder)
                (menu as Android.Support.V7.View.Menu.MenuBuilder).SetOptionalIconsVisible(true);
            return true;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The content view must be set before the background image, header and list are looked
            // up.
            SetContentView(Resource.Layout.TwoColumnListView);
            BackgroundImage.SetImageResource(Resource.Drawable.ModuleLogo);

            // Module is assigned before Vin and Title are read from the view model.
            VM.Module = this.Intent.GetAndRemoveParameter<ModuleModel>();
            VinTextView.Text = VM.Vin;
            TitleTextView.Text = VM.Title;
            // The click handler is attached once per activity instance in OnCreate, not on each
            // start.
            DatapointList.ItemClick += ListView_ItemClick;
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
        protected override void OnStart()
        {
            base.OnStart();
            VM.ViewWillAppearCommand.Execute(null);
            // With no module, no adapter is set, so the list stays as it was; on a first start
            // that means empty.
            if (VM.Module != null)
                DatapointList.Adapter = VM.Categories.GetAdapter(GetCategoryAdapter);
        }

        /// ------------------------------------------------------------------------------------
        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The clicked position is used directly as an index into Categories, which depends on
            // the adapter showing the collection in the same order.
            var categoryModel = VM.Categories[e.Position];
            VM.CategorySelectedCommand.Execute(categoryModel);
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnStop()
        {
            base.OnStop();
            VM.ViewDidDisappearCommand.Execute(null);
        }

        /// ------------------------------------------------------------------------------------
        private View GetCategoryAdapter(int position, CategoryModel categoryModel, View convertView)
        {
            // Every row uses the same single-label layout, so any recycled view can be reused
            // without a type check.
            var v = convertView;
            if (v == null)
                v = LayoutInflater.Inflate(Resource.Layout.OneColumnListRow, null);

            var descriptionTextView = v.FindViewById<TextView>(Resource.Id.Label);
            // Only the category description is shown, placed in the layout's Label view.
            descriptionTextView.Text = categoryModel.Description;
            return v;
        }
    }
}
