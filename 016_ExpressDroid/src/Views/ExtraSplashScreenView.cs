/*
 * Splash activity that registers the refresh-token failure handler, resolves the HUD and logger
 * services, sizes the splash layout from the screen and asks Google Play Services to update the
 * security provider. The install result arrives through the two listener callbacks, which use
 * _processHudService and _logger, so OnCreate resolves both before starting the install. OnPause
 * closes the activity unless the view model reports that a welcome, maintenance or pre-maintenance
 * screen was presented.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Security;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Helpers;
using Serilog;
using Express.Interfaces.Dialog;
using Express.Interfaces;
using Express.Services.Dialog.Parameters;

using Express.ViewModels;

using MvvmCross;

namespace Express.Droid.Views
{
  [Register("express.droid.views.ExtraSplashScreenView")]
  [Activity(
    NoHistory = false,
    Theme = "@style/Theme.Splash",
    ScreenOrientation = ScreenOrientation.Portrait,
    LaunchMode = LaunchMode.SingleTop
    )]
  public class ExtraSplashScreenView : BaseActivity<ExtraSplashScreenViewModel>, ProviderInstaller.IProviderInstallListener
  {
    private IProcessHUDService _processHudService;
    private ILogger _logger;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      Mvx.IoCProvider.Resolve<IRefreshTokenFailedHandler>().Register();
      _processHudService = Mvx.IoCProvider.Resolve<IProcessHUDService>();
      _logger = Mvx.IoCProvider.Resolve<ILogger>();

      RequestWindowFeature(WindowFeatures.NoTitle);
      this.SetContentView(Resource.Layout.ExtraSplashScreenView);
      var view = FindViewById(Resource.Id.layoutSplash);
      if (view != null)
      {
        // The layout's height is replaced by a value computed from the current display height and
        // width in pixels.
        view.LayoutParameters.Height = SplashScreenParams.CalculateTopMarginInPixels(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
      }

      try
      {
        // Passing this as the listener routes the outcome to OnProviderInstalled or
        // OnProviderInstallFailed; only exceptions thrown while starting the call are caught and
        // logged here.
        ProviderInstaller.InstallIfNeededAsync(this, this);
      }
      catch (Exception ex)
      {
        _logger.Error(ex, ex.Message);
      }
    }

    protected override void OnPause()
    {
      base.OnPause();


      if (!ViewModel.WelcomeMessageScreenPresented && !ViewModel.MaintenanceScreenPresented && !ViewModel.PreMaintenanceScreenPresented)
      {
        Finish();
        // Passing 0 for both animations makes the finish happen without a transition.
        OverridePendingTransition(0, 0);
      }
    }

    public async void OnProviderInstallFailed(int errorCode, Intent recoveryIntent)
    {
      if (GoogleApiAvailability.Instance.IsUserResolvableError(errorCode))
      {
        _logger.Error("GoogleApiAvailability UserResolvableError");
        await _processHudService.ShowDialogDismissibleOnlyByUserAsync(new AsyncOkDialogParameters(Express.Resources.General.UpdateOfGooglePlayServicesProviderFailed) { Type = DialogState.FriendlyMessage }, ExtraSplashScreenViewModel.SplashScreenDialogId);
      }
      else
      {
        _logger.Error("GoogleApiAvailability NonResolvableError");
      }
    }

    public void OnProviderInstalled()
    {
      _logger.Information("Google Play Services successfully installed");

    }
  }
}
