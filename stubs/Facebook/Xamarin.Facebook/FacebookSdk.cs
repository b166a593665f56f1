// Stand-in for Xamarin.Facebook.FacebookSdk: remembers that the SDK was initialised.
using Android.Content;

namespace Xamarin.Facebook
{
    public static class FacebookSdk
    {
        public static bool IsInitialized { get; private set; }

        public static void SdkInitialize(Context applicationContext)
        {
            IsInitialized = true;
        }
    }
}
