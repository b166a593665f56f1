/*
 * Base type for deep links, which navigate onward from a given view model.
 */
using Express.ViewModels;

namespace Express.Services.DeepLink
{
    public abstract class DeepLinkBase
    {
        public abstract void ProcessNavigation(BaseViewModel currentViewModel);
    }
}
