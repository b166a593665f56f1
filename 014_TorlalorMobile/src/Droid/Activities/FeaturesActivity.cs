/*
 * Shows the features screen, with a start button bound to the view model's terms of service
 * command and a support text that opens the view model's support website address. The activity
 * implements IMovementMethod itself and installs itself as the support TextView's movement method.
 * As a result, touches on that text reach OnTouchEvent, which starts a view intent for the
 * address. The other interface members do nothing or return false.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.View.Menu;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity (Label = "FeaturesActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class FeaturesActivity : TorlalorActivity, IMovementMethod
    {
        private FeaturesViewModel FeaturesViewModel
        {
            get { return App.ViewModelLocator.FeaturesViewModel; }
        }   

        private TorlalorButton FeaturesButton
        {
            get { return FindViewById<TorlalorButton> (Resource.Id.features_start_button); }
        }

        private TextView SupportLink
        {
            get { return FindViewById<TextView> (Resource.Id.features_support); }
        }

        public override TorlalorViewModel BaseViewModel
        {
            get { return FeaturesViewModel; }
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
            SetContentView (Resource.Layout.activity_features);

            TorlalorHeader.Text = FeaturesViewModel.Title;

            // Routes the support TextView's touch events into OnTouchEvent below; this must follow
            // SetContentView, because SupportLink is looked up in the inflated layout.
            SupportLink.MovementMethod = this;

            // Binds the button's Click event to the command.
            FeaturesButton.SetCommand ("Click", FeaturesViewModel.ShowTermsOfServiceCommand);
        }

        #region IMovementMethod

        /// <summary>
        /// False because this text offers no selection.
        /// </summary>
        public bool CanSelectArbitrarily()
        {
            return false;
        }

        public void Initialize(TextView widget, ISpannable text)
        {
            
        }

        public bool OnGenericMotionEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            return false;
        }

        public bool OnKeyDown(TextView widget, ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyOther(TextView view, ISpannable text, KeyEvent e)
        {
            return false;
        }

        public bool OnKeyUp(TextView widget, ISpannable text, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public void OnTakeFocus(TextView widget, ISpannable text, [GeneratedEnum] FocusSearchDirection direction)
        {
            
        }

        public bool OnTouchEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            // Acting only on the Up action makes one tap open the site once, rather than again on
            // down and move events.
            if (e.Action == MotionEventActions.Up && widget == SupportLink)
            {
                var uri = Android.Net.Uri.Parse (FeaturesViewModel.ToolSupportWebsiteAddress);
                var intent = new Intent (Intent.ActionView, uri);

                // ResolveActivity returns null when no installed app can view the address; in that
                // case nothing is started, which avoids ActivityNotFoundException.
                if (intent.ResolveActivity (PackageManager) != null)
                {
                    StartActivity (intent);
                }
            }

            // Returns true for every event, so all touches on the text count as handled, including
            // those that open nothing.
            return true;
        }

        public bool OnTrackballEvent(TextView widget, ISpannable text, MotionEvent e)
        {
            return false;
        }

        #endregion
    }
}
