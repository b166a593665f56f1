/*
 * Routes deep links to navigation once the tab bar exists. A link is stored in _deepLinkToHandle
 * and processed at once if the presenter already has a TabBarView. Otherwise it waits until a
 * TabBarReadyMessage arrives and the handler tries again. Processing runs on the UI thread: it
 * closes any modal flow, fetches data for resolvable links, navigates through the tab bar's view
 * model and then clears the stored link.
 */
using System;
using Express.Droid.Presenters;
using MvvmCross.Platforms.Android.Presenters;
using Express.Interfaces;
using Serilog;
using Express.Droid.Views;
using Express.Messages;
using Express.Models;
using Express.Services;
using Express.Services.DeepLink;
using Xamarin.Essentials;
using MvvmCross.Plugin.Messenger;
using IDeepLinkingNavigationService = Express.Interfaces.IDeepLinkingNavigationService;

namespace Express.Droid.Services
{
    public class DroidDeepLinkingNavigationService : IDeepLinkingNavigationService
    {
        private readonly ILogger _logger;

        private readonly MvxTabsViewPresenter _presenter;

        private Droid.Views.TabBarView TabBar
        {
            // Caches the presenter's tab bar on the first non-null read; while the presenter has
            // none, every read asks again.
            get { return _tabView ?? (_tabView = _presenter.TabBarView); }
            set { _tabView = value; }
        }

        private Express.Services.DeepLink.DeepLinkBase _deepLinkToHandle;
        private Droid.Views.TabBarView _tabView;
        /// <summary>
        /// Kept in a field because an MvvmCross messenger subscription lasts only while its token
        /// is referenced.
        /// </summary>
        private readonly MvxSubscriptionToken _tabBarReadyToken;

        public DroidDeepLinkingNavigationService(IMvxAndroidViewPresenter presenter, ILogger logger, IMvxMessenger messenger)
        {
            _tabBarReadyToken = messenger.Subscribe<TabBarReadyMessage>(TabBarReadyMessageHandler);
            _presenter = presenter as MvxTabsViewPresenter;
            _logger = logger;
        }

        public void HandleLocalDeepLink(DeepLinkBase deepLink)
        {
            // A null link leaves any waiting link in place, unlike HandleDeepLink(DeepLinkBase),
            // which overwrites it with null.
            if (deepLink == null)
            {
                return;
            }

            _deepLinkToHandle = deepLink;
            HandleDeepLink();
        }

        /// <summary>
        /// Runs the link at once when the tab bar is there; else it stays stored and runs when
        /// HandleDeepLink() is called on tab bar readiness.
        /// </summary>
        public void HandleDeepLink(DeepLinkBase deepLink)
        {
            _deepLinkToHandle = deepLink;
            HandleDeepLink();
        }

        private void HandleDeepLink()
        {
            if (_deepLinkToHandle == null)
            {
                return;
            }

            ProcessDeepLink(_deepLinkToHandle);
        }

        private void ProcessDeepLink(DeepLinkBase deepLink)
        {
            try
            {
                if (TabBar == null)
                {
                    // Stored so TabBarReadyMessageHandler can run it once the tab bar is ready.
                    _deepLinkToHandle = deepLink;
                    return;
                }

                TabBar.RunOnUiThread(async() =>
                {
                    _presenter.CloseModalFlow();

                    if (deepLink is IResolvableDeepLink resolvableDeepLink)
                    {
                        // A failed fetch returns before the field is cleared, so the link stays
                        // stored and the next ready message retries it.
                        if (!await resolvableDeepLink.FetchData())
                        {
                            _logger.Error("Failed to fetch data for deep linking");
                            return;
                        }
                    }

                    deepLink.ProcessNavigation(TabBar.ViewModel);
                    // Cleared only after navigation, so a link is not run twice by a later ready
                    // message.
                    _deepLinkToHandle = null;
                });
            }
            catch (Exception e)
            {
                // The link is kept so a later ready message can retry it.
                _deepLinkToHandle = deepLink;
                _logger.Error(e.Message);
                TabBar.ViewModel.HandleUnhandledServiceException(e);
            }
        }

        private void TabBarReadyMessageHandler(TabBarReadyMessage obj)
        {
            HandleDeepLink();
        }
    }
}
