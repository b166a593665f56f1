/*
 * Shows the device authentication fragment and underlines its no-access link. The logout and
 * cancel buttons share one handler, which logs the user out and then hides the soft keyboard. On
 * resume, if the view model says authentication should no longer be shown, the fragment clears the
 * view model's nested DeviceAuthViewModel and removes itself.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Express.Droid.Fragments;
using Express.ViewModels;
using System;

namespace Express.Droid.Views
{
    [Register("express.droid.views.DeviceAuthView")]
    public class DeviceAuthView : BaseFragment<DeviceAuthViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_device_auth;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            View logoutButton = view.FindViewById(Resource.Id.authLogoutButton);
            View cancelButton = view.FindViewById(Resource.Id.hideDeviceAuthViewButton);
            TextView issueLoggingIntoButton = (TextView)
                view.FindViewById(Resource.Id.deviceAuthNoAccessLink);
            issueLoggingIntoButton.PaintFlags |= PaintFlags.UnderlineText;

            logoutButton.Click += HandleKeyboard;
            cancelButton.Click += HandleKeyboard;

            return view;
        }

        private void HandleKeyboard(object sender, EventArgs e)
        {
            //If user choose not to enter verification code he should be
            //logged out in orer to succesfully go to WhereAmI screen
            ViewModel.LogoutCommand.Execute(null);

            // Logout has already run by this point; hiding the keyboard needs the hosting
            // activity, so that step is skipped when the fragment is detached.
            if (Activity == null)
            {
                return;
            }

            var inputManager = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // If the service lookup does not yield an InputMethodManager, hiding is skipped.
            inputManager?.HideSoftInputFromWindow(View.WindowToken, HideSoftInputFlags.None);
        }

        public override void OnResume()
        {
            base.OnResume();
            if (!ViewModel.ShouldShowAuthenticationView)
            {
                ViewModel.DeviceAuthViewModel = null;
                RemoveDeviceAuthFragment();
            }
        }
    }
}
