/*
 * Navigation parameters for the tab bar: a navigation hint and whether a logout occurred.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;

namespace Express.ViewModels
{
    public class TabBarParameters
    {
        public INavigationHint NavigationHintResponse { get; set; }
        public bool WasLoggedOut { get; set; }
    }
}
