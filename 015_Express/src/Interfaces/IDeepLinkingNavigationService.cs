/*
 * Declares two handlers, HandleLocalDeepLink and HandleDeepLink, each taking a DeepLinkBase.
 */
using Express.Services.DeepLink;

namespace Express.Interfaces
{
    public interface IDeepLinkingNavigationService
    {
        void HandleLocalDeepLink(DeepLinkBase deepLink);

        void HandleDeepLink(DeepLinkBase deepLink);
    }
}
