/*
 * Portrait activity for the maintenance screen that runs as a single task. Back sends the app's
 * task to the background instead of closing the screen. When the activity is destroyed, its view
 * model is closed and a sweepstake-update message is published.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Express.Messages;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid.Views
{
    [Register("express.droid.views.MaintenanceScreenView")]
    [Activity(Label = "MaintenanceScreenView", Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class MaintenanceScreenView : BaseActivity<MaintenanceScreenViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.maintainance_screen_view);
        }

        public override void OnBackPressed()
        {
            // MoveTaskToBack(true) hides the whole task, so Back never returns to an earlier
            // screen from here.
            MoveTaskToBack(true);
        }

        protected override void OnDestroy()
        {
            ViewModel.CloseView();
            base.OnDestroy();
            // The message is published after base.OnDestroy, so subscribers hear of it only once
            // this activity has been torn down.
            UpdateSweepstakes();
        }

        void UpdateSweepstakes()
        {
            Mvx.IoCProvider.Resolve<IMvxMessenger>()
                .Publish(new UpdateSweepstakeMessage(this));
        }
    }
}
