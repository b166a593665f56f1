/*
 * Combines contextual help with the tab bar button position and adds the position of the track
 * item distance element.
 */
using Express.Services.ContextualHelp;
using Express.Services.ContextualHelp.Impl;

namespace Express.ViewModels
{
    public interface ITrackContextualViewModel: IContextualHelpViewModel, ITabBarButtonContextualHelp
    {
        ContextualHelpElementData GetTrackItemDistancePosition();
    }
}
