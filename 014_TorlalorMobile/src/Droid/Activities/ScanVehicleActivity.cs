/*
 * Runs the main screen after launch. It binds two view model text properties into the adapter
 * TextViews and wires four clickable layouts to view model commands. It forwards each Android
 * lifecycle step to a matching view model command. Pressing back sends the whole task to the
 * background, so the screen is never finished by the user.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Android.App;
using Android.OS;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "ScanVehicleActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    internal class ScanVehicleActivity : TorlalorActivity
    {
        /// <summary>
        /// Keeps the results of SetBinding referenced for the activity's lifetime so the bindings
        /// are not collected while the screen is alive.
        /// </summary>
        private readonly List<Binding> _bindings = new List<Binding>();
        /// <summary>
        /// Resolved from the locator on every access; the activity holds no view model of its own.
        /// </summary>
        public ViewModel.ScanVehicleViewModel ViewModel => App.ViewModelLocator.ScanVehicleViewModel;

        /// <summary>
        /// These view properties call FindViewById on each access, so they return views only after
        /// SetContentView has run in OnCreate.
        /// </summary>
        public LinearLayout Datalink => FindViewById<LinearLayout>(Resource.Id.datalink);
        public LinearLayout ContactTorlalor => FindViewById<LinearLayout>(Resource.Id.contact_torlalor);
        public LinearLayout Settings => FindViewById<LinearLayout>(Resource.Id.settings);
        public LinearLayout DataViewer => FindViewById<LinearLayout>(Resource.Id.dataViewer);


        public TextView DatalinkAdapter => FindViewById<TextView>(Resource.Id.datalink_description);
        public TextView DatalinkAdapterSubText => FindViewById<TextView>(Resource.Id.datalink_subtext);

        public override bool AllowBackNavigation()
        {
            return false;
        }

        /// <summary>
        /// Moves the task behind other apps instead of finishing, so this activity survives a back
        /// press and is shown again when the app is reopened.
        /// </summary>
        public override void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.all_screen);

            // One-way bindings: changes to the view model strings are pushed into the TextViews.
            _bindings.Add(this.SetBinding(() => ViewModel.DatalinkAdapterText, () => DatalinkAdapter.Text));
            _bindings.Add(this.SetBinding(() => ViewModel.DatalinkAdapterSubText, () => DatalinkAdapterSubText.Text));

            Datalink.SetCommand("Click", ViewModel.ConnectToVehicleCommand);
            ContactTorlalor.SetCommand("Click", ViewModel.ContactTorlalorCommand);
            Settings.SetCommand("Click", ViewModel.ShowSettingsCommand);
            DataViewer.SetCommand("Click", ViewModel.SelectAdapterCommand);

            this.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }

        /// <summary>
        /// Each lifecycle override runs the base first, then the matching view model command with a
        /// null parameter: start maps to will-appear, resume to did-appear, pause to will-disappear
        /// and stop to did-disappear.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            ViewModel.ViewWillAppearCommand.Execute(null);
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
        }

        /// <summary>
        /// Raised by the shared base activity; the view model gets its own background notification
        /// after the base handling.
        /// </summary>
        public override void OnAppSentToBackground()
        {
            base.OnAppSentToBackground();

            ViewModel.AppSentToBackgroundCommand.Execute(null);
        }
    }
}
