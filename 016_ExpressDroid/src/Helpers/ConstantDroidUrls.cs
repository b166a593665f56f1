/*
 * Holds the store listing address for the app as a constant.
 */
namespace Express.Droid.Helpers
{
    public class ConstantDroidUrls
    {
        public const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=com.example.staffingapp";
    }
}
