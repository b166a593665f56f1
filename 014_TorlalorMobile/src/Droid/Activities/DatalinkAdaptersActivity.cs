using Android.App;
using Android.Content.PM;
using Android.OS;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// Tells about the datalink adapters the app works with, and leads on to the terms of service.
    /// </summary>
    [Activity(Label = "DatalinkAdaptersActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class DatalinkAdaptersActivity : TorlalorActivity
    {
        private DatalinkAdaptersViewModel ViewModel
        {
            get { return App.ViewModelLocator.DatalinkAdaptersViewModel; }
        }

        public override TorlalorViewModel BaseViewModel
        {
            get { return ViewModel; }
        }

        private TorlalorButton ContinueButton
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.datalink_adapters_continue_button); }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_datalink_adapters);

            TorlalorHeader.Text = ViewModel.Title;
            // Once the terms are accepted for this version there is nothing to continue to.
            ContinueButton.Visibility = ViewModel.TermsOfServiceAccepted ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            ContinueButton.SetCommand("Click", ViewModel.ShowTermsOfServiceCommand);
        }
    }
}
