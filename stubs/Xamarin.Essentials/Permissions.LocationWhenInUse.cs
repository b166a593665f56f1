// Stand-in for Xamarin.Essentials.Permissions.LocationWhenInUse.
namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        /// <summary>
        /// This is empty here, unlike the library's, which lists the Android location permissions
        /// it needs.
        /// </summary>
        public class LocationWhenInUse : BasePlatformPermission
        {
        }
    }
}
