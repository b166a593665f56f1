using Android.OS;
using Android.Views;
using Android.Widget;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// Base of the app's screens: the view model behind the screen, back handling, the hooks the
    /// app's lifecycle tracker calls, the title bar views and the Disconnect/Report menu.
    /// </summary>
    internal abstract class TorlalorActivity : AppCompatActivityBase
    {
        /// <summary>
        /// The screen's view model; the menu's Disconnect and Report run its commands.
        /// </summary>
        public virtual TorlalorViewModel BaseViewModel
        {
            get { return null; }
        }

        public AppCompatNavigationService NavigationService
        {
            get { return (AppCompatNavigationService)ServiceLocator.Current.GetInstance<INavigationService>(); }
        }

        /// <summary>
        /// Hands over the test a screen was started with, like NavigationService.
        /// </summary>
        protected AppCompatNavigationService TestManager
        {
            get { return NavigationService; }
        }

        #region Title bar
        protected TextView ToolbarTitle
        {
            get { return FindViewById<TextView>(Resource.Id.toolbar_title); }
        }

        protected TextView ToolbarTitle_TextView
        {
            get { return ToolbarTitle; }
        }

        protected TextView TitleBarTextView
        {
            get { return ToolbarTitle; }
        }

        protected TextView TitleText
        {
            get { return ToolbarTitle; }
        }

        protected TextView VinText
        {
            get { return FindViewById<TextView>(Resource.Id.toolbar_vin); }
        }

        protected ImageView ModuleImage
        {
            get { return TitleBarImageView; }
        }

        protected TextView TorlalorHeader
        {
            get { return FindViewById<TextView>(Resource.Id.torlalor_header); }
        }

        protected ImageView TitleBarImageView
        {
            get { return FindViewById<ImageView>(Resource.Id.titlebar_image); }
        }

        protected ImageView MenuButton_ImageView
        {
            get { return FindViewById<ImageView>(Resource.Id.menu_button); }
        }
        // The title bar's views under the names the screens use.
        protected TextView TitleLabel => ToolbarTitle;
        protected TextView TitleTextView => ToolbarTitle;
        protected TextView TxtTitle => ToolbarTitle;
        protected TextView _topbarTitle => ToolbarTitle;
        protected TextView TxtModuleName => ToolbarTitle;
        protected TextView MyModuleButtonText => ToolbarTitle;
        protected TextView Vin => VinText;
        protected TextView VinTextView => VinText;
        protected TextView TxtVin => VinText;
        protected TextView _topbarVin => VinText;
        protected TextView ToolbarVin_TextView => VinText;
        protected TextView SubtitleLabel => VinText;
        protected TextView Tag => VinText;
        protected ImageView Icon => TitleBarImageView;
        protected ImageView _topbarImage => TitleBarImageView;
        protected ImageView ImgCategory => TitleBarImageView;
        protected ImageView bb_home_icon => TitleBarImageView;
        protected ImageView UpgradeImage => TitleBarImageView;
        protected ImageView BackgroundImage => FindViewById<ImageView>(Resource.Id.toolbar_background);
        protected View ActionButton => FindViewById<View>(Resource.Id.toolbar_action_button);
        protected ImageView ActionButtonImage => FindViewById<ImageView>(Resource.Id.toolbar_action_image);
        #endregion

        /// <summary>
        /// The log, and this screen's name for its lines.
        /// </summary>
        protected ILogService LogService => ServiceLocator.Current.GetInstance<ILogService>();

        protected string NAME => GetType().Name;

        public virtual bool AllowBackNavigation()
        {
            return true;
        }

        /// <summary>
        /// Called when the whole app went to the background.
        /// </summary>
        public virtual void OnAppSentToBackground()
        {
            BaseViewModel?.AppSentToBackgroundCommand.Execute(null);
        }

        /// <summary>
        /// Called when the app comes back to the foreground; nothing is held back while it is in
        /// the background, so there is nothing to resume.
        /// </summary>
        public void ProcessContinuations()
        {
        }

        /// <summary>
        /// Called by the lifecycle tracker when the last activity stopped.
        /// </summary>
        public void Stop()
        {
            OnAppSentToBackground();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The locator registers the services and page keys the screens use.
            var locator = App.ViewModelLocator;
            base.OnCreate(savedInstanceState);
        }

        public override void OnBackPressed()
        {
            if (AllowBackNavigation())
            {
                base.OnBackPressed();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_disconnect:
                    BaseViewModel?.DisconnectCommand.Execute(null);
                    return true;

                case Resource.Id.menu_report:
                    BaseViewModel?.GenerateReportCommand.Execute(null);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
