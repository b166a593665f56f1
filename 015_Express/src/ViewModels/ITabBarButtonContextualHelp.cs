/*
 * Reports where the tab bar button sits, as contextual help element data.
 */
using Express.Services.ContextualHelp.Impl;

namespace Express.ViewModels
{
    public interface ITabBarButtonContextualHelp
    {
        ContextualHelpElementData GetTabBarButtonPosition();
    }
}
