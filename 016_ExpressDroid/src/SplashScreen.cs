/*
 * A launcher activity that shows the splash layout while MvvmCross initializes and also accepts
 * browsable web links whose path starts with /job. When initialization completes, any link in the
 * launching intent is turned into a deep link. The link is handed to the deep-linking service
 * before the base completion step runs. The activity closes itself as soon as it is paused.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Express.Interfaces;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Views;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Express.ViewModels;
using System;
using Express.Services.DeepLink;
using MvvmCross;

namespace Express.Droid
{
    [MvxActivityPresentation]
    [Activity(MainLauncher = true, Icon = "@mipmap/ic_launcher", Theme = "@style/Theme.Splash", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Intent.ActionView },
        DataSchemes = new[] { "http", "https" },
        DataHost = "jobs.staffing.example",
        DataPathPrefix = "/job",
        Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault })]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.activity_splash) { }

        protected async Task HandleJobOpenIntent(Intent intent)
        {
            // ConfigureAwait(true) resumes on the captured context after the one-second wait,
            // before the intent is inspected.
            await Task.Delay(1000).ConfigureAwait(true);
            var action = intent.Action;
            var data = intent.DataString;

            if (Intent.ActionView.Equals(action) && data != null)
            {
                // The marker is stored whenever a VIEW intent carries data, even if the factory
                // returns no deep link. new Uri throws on a malformed data string.
                Mvx.IoCProvider.Resolve<IKeyValueStoreService>()?.SetValueForKey("DeepLinkKey", "DeepLinkKey");
                var deepLinkingService = Mvx.IoCProvider.Resolve<IDeepLinkingNavigationService>();
                DeepLinkBase deepLink = Mvx.IoCProvider.Resolve<IDeepLinkFactory>()?.CreateDeepLink(new Uri(data));
                if (deepLink != null && deepLinkingService != null)
                {
                    deepLinkingService.HandleDeepLink(deepLink);
                }
            }
        }

        public async override Task InitializationComplete()
        {
            await HandleJobOpenIntent(Intent);
            // The deep link is handled before the base completion step, because the base call is
            // awaited only after HandleJobOpenIntent finishes.
            await base.InitializationComplete();

        }

        protected override void OnPause()
        {
            base.OnPause();
            // Together with NoHistory, Finish keeps the splash screen out of the back stack. The
            // zero transition arguments make the close instant.
            Finish();
            OverridePendingTransition(0, 0);
        }
    }
}
