/*
 * Shows the intro screen, with a start button bound to the view model's terms of service command
 * and two text links handled by the activity as their IMovementMethod. OnTouchEvent tells the
 * links apart by widget reference. Lifting a finger on the call-us text runs
 * ShowDatalinkAdaptersCommand, and on the privacy text it runs ShowFeaturesCommand. Pressing back
 * sends the whole task to the background instead of finishing this activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.View.Menu;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity (Label = "IntroActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]        
    class IntroActivity : TorlalorActivity, IMovementMethod
    {
        private IntroViewModel IntroViewModel
        {
            // Read from the shared locator on every access.
            get { return App.ViewModelLocator.IntroViewModel; }
        }

        private TorlalorButton IntroButton
        {
            get { return FindViewById<TorlalorButton> (Resource.Id.intro_start_button); }
        }

        private TextView CallUsLink
        {
            get { return FindViewById<TextView> (Resource.Id.intro_call_us); }
        }

        private TextView PrivacyLink
        {
            get { return FindViewById<TextView> (Resource.Id.intro_privacy_policy); }
        }

        public override TorlalorViewModel BaseViewModel
        {
            get { return IntroViewModel; }
        }

        /// <summary>
        /// Returning false tells the base activity that back navigation is not allowed here.
        /// </summary>
        public override bool AllowBackNavigation()
        {
            return false;
        }

        public override void OnBackPressed()
        {
            // Passing true moves the task back even though this activity may not be the task's
            // root, so the app goes to the background and this screen stays alive.
            MoveTaskToBack (true);
        }

        public override bool OnCreateOptionsMenu (IMenu menu)
        {
            MenuInflater.Inflate (Resource.Menu.actionbar_icon_menu, menu);
            var castMenu = menu as MenuBuilder;

            if (castMenu != null)
            {
                castMenu.SetOptionalIconsVisible (true);
            }

            return true;
        }

        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate (savedInstanceState);
            SetContentView (Resource.Layout.activity_intro);

            // Both links share this activity as their movement method, so their touch events
            // arrive at the same OnTouchEvent.
            CallUsLink.MovementMethod = this;
            PrivacyLink.MovementMethod = this;

            // Binds the button's Click event to the command.
            IntroButton.SetCommand ("Click", IntroViewModel.ShowTermsOfServiceCommand);
        }

        #region IMovementMethod

        public bool CanSelectArbitrarily()
        {
            return false;
        }

        public void Initialize(TextView widget, Android.Text.ISpannable text)
        {

        }

        public bool OnGenericMotionEvent(TextView widget, Android.Text.ISpannable text, MotionEvent e)
        {
            return false;
        }

        public bool OnKeyDown(TextView widget, Android.Text.ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyOther(TextView view, Android.Text.ISpannable text, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyUp(TextView widget, Android.Text.ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public void OnTakeFocus(TextView widget, Android.Text.ISpannable text, [GeneratedEnum] FocusSearchDirection direction)
        {

        }

        public bool OnTouchEvent(TextView widget, Android.Text.ISpannable text, MotionEvent e)
        {
            // Only the Up action triggers a command, so a single tap runs it once.
            if (e.Action == MotionEventActions.Up)
            {
                if (widget == CallUsLink)
                {
                    IntroViewModel.ShowDatalinkAdaptersCommand.Execute (null);
                }
                else if (widget == PrivacyLink)
                {
                  IntroViewModel.ShowFeaturesCommand.Execute (null);
                }
            }

            // Returns true for every event, so all touches on either link count as handled, even
            // those that run no command.
            return true;
        }

        public bool OnTrackballEvent(TextView widget, Android.Text.ISpannable text, MotionEvent e)
        {
            return false;
        }

        #endregion


    }
}
