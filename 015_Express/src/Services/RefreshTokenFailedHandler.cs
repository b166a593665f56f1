/*
 * Responds to a failed token refresh by force-logging the user out and resetting the navigation
 * UI. The constructor attaches this object to the authentication service as its data context usage
 * evidence. Register subscribes Handle to RefreshTokenFailedMessage on the main thread, and
 * Unregister undoes that subscription. Handle runs in a fixed order: logout, hide dialogs, close
 * the modal flow, clear tabs, switch to Profile, then optionally tell the user.
 */
using System;
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Resources;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace Express.Services
{
    public class RefreshTokenFailedHandler : IRefreshTokenFailedHandler, IValidDataContextUsageEvidence
    {
        private MvxSubscriptionToken _token;
        private IAuthenticationService _authService;

        public RefreshTokenFailedHandler(IAuthenticationService authService, IProcessHUDService processHud, IMvxMessenger messenger)
        {
            _authService = authService;
            (_authService as DataServiceBase).ValidDataContextUsageEvidence = this;
            _processHud = processHud;
            _messenger = messenger;
        }

        private IProcessHUDService _processHud;
        private readonly IMvxMessenger _messenger;

        public void Register()
        {
            _token = _messenger.SubscribeOnMainThread<RefreshTokenFailedMessage>(Handle);
        }

        /// <summary>
        /// Call only after Register, because _token is null until then and the Dispose call would
        /// throw.
        /// </summary>
        public void Unregister()
        {
            _messenger.Unsubscribe<RefreshTokenFailedMessage>(_token);
            _token.Dispose();
        }

        public async void Handle(RefreshTokenFailedMessage message)
        {
            var presenterHelper = Mvx.IoCProvider.Resolve<IPresenterHelper>();

            // Logout is awaited first, so the UI is reset only after the session is gone.
            await _authService.Logout(force: true);
            _processHud.HideAllDialogs();
            presenterHelper.CloseModalFlow();
            _messenger.Publish(new ClearTabsMessage(this));
            // popToRoot is false, so the Profile tab keeps its current navigation stack.
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile,
                popToRoot: false));
            // The alert is shown last, after navigation has been reset.
            if (message.ShouldAlertUser)
                await _processHud.ShowDialogAsync(new AsyncOkDialogParameters(General.YouHaveBeenLoggedOut), string.Empty);
        }
    }
}
