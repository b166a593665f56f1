/*
 * Android version of ProcessHUDService. It overrides the three factory methods so the base class
 * gets standard, options and password dialogs built on Android views. Each factory resolves the
 * top activity from MvvmCross at the moment it is called, so a dialog attaches to whichever
 * activity is in front when it is created.
 */
namespace Express.Droid.Services
{
    using Android.App;
    using Express.Droid.CustomControls;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Services.Data;
    using Express.Services.Dialog;
    using MvvmCross;
    using Serilog;

    using IOptionsDialog = Express.Interfaces.Dialog.IOptionsDialog;
    using IPasswordDialog = Express.Interfaces.Dialog.IPasswordDialog;

    public class DroidProcessHUDService : ProcessHUDService
    {
        public DroidProcessHUDService(ILogger logger, IInstabugService instabugReportService, IWebSettingsService webSettingsService) : base(logger, instabugReportService, webSettingsService)
        {
        }

        protected override IStandardDialog CreateStandardDialog()
        {
            return new HudDialog(Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity);
        }

        protected override IOptionsDialog CreateOptionsDialog()
        {
            // The second argument is a theme resource id passed straight through to OptionsDialog.
            return new OptionsDialog(Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity, 16973834);
        }

        protected override IPasswordDialog CreatePasswordDialog()
        {
            // The password dialog uses the app's own transparent full-screen style.
            return new PasswordDialog(Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity, Resource.Style.FullScreenDialogTransparent);
        }
    }
}
