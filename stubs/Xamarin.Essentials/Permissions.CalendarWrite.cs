// Stand-in for Xamarin.Essentials.Permissions.CalendarWrite.
namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        /// <summary>
        /// This is empty here, unlike the library's, which lists the Android permissions it needs.
        /// </summary>
        public class CalendarWrite : BasePlatformPermission
        {
        }
    }
}
