/*
 * Shows a sign-in page in a Chrome Custom Tab and returns its outcome to IdentityModel's OIDC
 * client as the awaited BrowserResult. InvokeAsync creates a fresh TaskCompletionSource,
 * subscribes to IdentityModelMessage on the MvvmCross messenger, opens options.StartUrl and
 * returns the pending task. The task completes when IdentiyModelHandler copies a message's
 * Response and ResultType, or when ForceFinish supplies only a result type.
 */
using Android.Content;
using AndroidX.Browser.CustomTabs;
using Express.Droid.Messages;
using IdentityModel.OidcClient.Browser;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System;
using System.Threading.Tasks;
using Android.Net;

namespace Express.Droid.Views.CustomControls
{
    public class ChromeCustomTabsWebView : IBrowser
    {
        private readonly Android.App.Activity _context;
        private readonly IMvxMessenger _messenger;
        private CustomTabsActivityManager _customTabs;
        private MvxSubscriptionToken _identityModelToken;
        /// <summary>
        /// Replaced on each InvokeAsync, so only the latest call's task can still be completed.
        /// </summary>
        private TaskCompletionSource<BrowserResult> _browserResultTcs;

        public ChromeCustomTabsWebView(Android.App.Activity context, IMvxMessenger messenger)
        {
            _context = context;
            _messenger = messenger;
        }

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, System.Threading.CancellationToken cancellationToken = default)
        {
            _browserResultTcs = new TaskCompletionSource<BrowserResult>();
            _customTabs = new CustomTabsActivityManager(_context);

            var toolbarColor = _context.GetColor(Resource.Color.express_orange);
            var builder = new CustomTabsIntent.Builder(_customTabs.Session);

            var customTabsIntent = builder
                .SetShowTitle(true)
                .SetToolbarColor(toolbarColor)
                .EnableUrlBarHiding()
                .Build();

            customTabsIntent.Intent.AddFlags(ActivityFlags.SingleTop);

            // The token is kept in a field so the handler can dispose it after the first message,
            // which ends the subscription.
            _identityModelToken = _messenger.Subscribe<IdentityModelMessage>(IdentiyModelHandler);

            customTabsIntent.LaunchUrl(_context, Android.Net.Uri.Parse(options.StartUrl));

            return _browserResultTcs.Task;
        }

        public void ForceFinish(IdentityModel.OidcClient.Browser.BrowserResultType resultType)
        {
            // A TaskCompletionSource completes once, so SetResult throws if the handler or an
            // earlier ForceFinish already completed this task; the null check covers only
            // InvokeAsync never having run.
            _browserResultTcs?.SetResult(new BrowserResult
            {
                Response = null, //we don't have a final returned URL
                ResultType = resultType
            });
        }

        private void IdentiyModelHandler(IdentityModelMessage identityModelMessage)
        {
            // Unsubscribing first makes the handler fire once per InvokeAsync, so a later message
            // cannot reach SetResult on a completed task.
            _identityModelToken.Dispose();
            _identityModelToken = null;

            _browserResultTcs.SetResult(new BrowserResult
            {
                Response = identityModelMessage.Response,
                ResultType = identityModelMessage.ResultType
            });
        }
    }
}
