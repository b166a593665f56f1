/*
 * Lists the diagnostic tests of one module and sends a tapped test to the view model's
 * DiagnosticTestSelectedCommand. OnCreate reads the module from the launching intent, stores it on
 * the shared ModuleDiagnosticTestsViewModel, and fills the header and background image. OnStart
 * rebuilds the list adapter over Tests each time. The lifecycle callbacks run the view model's
 * appear and disappear commands in step with the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ModuleDiagnosticTestsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class ModuleDiagnosticTestsActivity : TorlalorActivity
    {
        /// ------------------------------------------------------------------------------------
        public override TorlalorViewModel BaseViewModel { get { return VM; } }

        /// ------------------------------------------------------------------------------------
        private ModuleDiagnosticTestsViewModel VM
        {
            // The view model comes from App.ViewModelLocator's DiagnosticTestsViewModel property,
            // so the activity keeps no reference of its own.
            get { return App.ViewModelLocator.DiagnosticTestsViewModel; }
        }

        /// ------------------------------------------------------------------------------------
        public ListView DatapointList { get { return FindViewById<ListView>(Resource.Id.DatapointList); } }

        /// ------------------------------------------------------------------------------------
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.group_menu, menu);
            // The optional icons setting applies only when the menu is a support MenuBuilder.
            if (menu is Android.Support.V7.View.Menu.MenuBuilder)
                (menu as Android.Support.V7.View.Menu.MenuBuilder).SetOptionalIconsVisible(true);
            return true;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Setting the layout first makes the later lookups for background image, header text
            // and list succeed.
            SetContentView(Resource.Layout.DiagnosticTestsListView);
            BackgroundImage.SetImageResource(Resource.Drawable.DiagnosticTestsLogo);

            // The module is stored on the view model before Vin and Title are read from it for the
            // header.
            VM.Module = this.Intent.GetAndRemoveParameter<ModuleModel>();
            VinTextView.Text = VM.Vin;
            TitleTextView.Text = VM.Title;
            // The click handler is attached once in OnCreate, so restarts do not add duplicate
            // handlers.
            DatapointList.ItemClick += ListView_ItemClick;
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnStart()
        {
            base.OnStart();
            VM.ViewWillAppearCommand.Execute(null);
            // Unlike the categories screen, the adapter is bound without checking Module, and a
            // new adapter is built on every start.
            DatapointList.Adapter = VM.Tests.GetAdapter(GetTestAdapter);
        }

        /// ------------------------------------------------------------------------------------
        protected override void OnStop()
        {
            base.OnStop();
            VM.ViewDidDisappearCommand.Execute(null);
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
        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes Tests directly, matching the order in which the adapter renders
            // the collection.
            var diagnosticTest = VM.Tests[e.Position];
            VM.DiagnosticTestSelectedCommand.Execute(diagnosticTest);
        }

        /// ------------------------------------------------------------------------------------
        private View GetTestAdapter(int position, DiagnosticTest diagnosticTest, View convertView)
        {
            // There is one row layout for all tests, so any recycled view is reused as is.
            var v = convertView;
            if (v == null)
                v = LayoutInflater.Inflate(Resource.Layout.OneColumnListRow, null);

            var descriptionTextView = v.FindViewById<TextView>(Resource.Id.Label);
            // Only the test description is shown, placed in the row's Label view.
            descriptionTextView.Text = diagnosticTest.Description;
            return v;
        }
    }
}
