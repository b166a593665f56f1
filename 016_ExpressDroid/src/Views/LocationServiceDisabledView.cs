/*
 * Activity shown while location services are disabled. When a result with RequestId comes back, it
 * asks the view model whether location services are enabled now. If they are, it runs the dismiss
 * command with this activity as parameter; otherwise the screen stays open.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Droid.Support.V4;

namespace Express.Droid.Views
{
    [Register("express.droid.views.LocationServiceDisabledView")]
    [Activity(Label = "LocationServiceDisabledView", LaunchMode = LaunchMode.SingleInstance)]
    public class LocationServiceDisabledView : MvxFragmentActivity<LocationServiceDisabledViewModel>
    {
        /// <summary>
        /// Request code matched in OnActivityResult; results with any other code are ignored.
        /// </summary>
        public static int RequestId = 333;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_location_services_disabled);
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if(requestCode == RequestId)
            {
                await CheckLocalizationStatus();
            }

        }

        private async Task CheckLocalizationStatus()
        {
            var isEnabled = await ViewModel.IsLocationServiceEnabled();

            if (isEnabled)
            {
                ViewModel.DismissCommand.Execute(this);
            }
        }

    }
}
