/*
 * Resolves a deep link to the profile tab by publishing a tab-bar message through the MvvmCross
 * messenger. The message carries the popToRoot flag, and no data is loaded.
 */
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.ViewModels;
using Express.ViewModels.Search;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace Express.Services.DeepLink
{
    public class ProfileDeepLink : DeepLinkBase, IResolvableDeepLink
    {
        protected readonly IMvxMessenger _messenger;
        /// <summary>
        /// Passed unchanged in every tab-bar message this link publishes.
        /// </summary>
        protected readonly bool _popToRoot;
        private JobDetailsPagerViewModel.JobDetailsPagerParameters _parameters;

        public ProfileDeepLink(
            IMvxMessenger messenger,
            bool popToRoot)
        {
            _messenger = messenger;
            _popToRoot = popToRoot;
        }

        /// <summary>
        /// Always returns true, after publishing the same message that ProcessNavigation publishes
        /// again.
        /// </summary>
        public async Task<bool> FetchData()
        {
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile, _popToRoot));
            return true;
        }

        /// <summary>
        /// The current view model is not used; navigation is left to whatever handles the message.
        /// </summary>
        public override void ProcessNavigation(BaseViewModel currentViewModel)
        {
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile, _popToRoot));
        }
    }
}
