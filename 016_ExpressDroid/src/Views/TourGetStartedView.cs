/*
 * Portrait, single-task activity for the tour start screen. OnCreate initialises
 * Xamarin.Essentials, sets the layout, and disables the skip label after its first tap. OnPause
 * closes the view model once the get-started command has run.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.TourGetStartedView")]
    [Activity(
     Label = "TourGetStartedView",
     ScreenOrientation = ScreenOrientation.Portrait,
     LaunchMode = LaunchMode.SingleTask
    )]
    public class TourGetStartedView : FragmentLifecycleActivity<TourGetStartedViewModel>
    {
        protected override int ModalFragmentContainerId => Resource.Id.FrameModalContainer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Xamarin.Essentials needs this initialisation with the activity before its APIs are
            // used from it.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.view_tour_get_started);

            var tvSkip = FindViewById<TextView>(Resource.Id.tvSkip);

            // The layout may lack the skip label, in which case no handler is attached.
            if (tvSkip != null)
            {
                tvSkip.Click += (object e, System.EventArgs args) =>
                {
                    // Disabling the label on the first tap stops it from raising Click again.
                    tvSkip.Enabled = false;
                };
            }
        }

        protected override void OnPause()
        {
            // Pausing closes the view model only after the get-started command has run.
            if (ViewModel.GetStartedCommandExecuted)
            {
                ViewModel.ExternalClose();
            }
            base.OnPause();
        }
    }
}
