// Stand-in for com.google.android.gms.security.ProviderInstaller: the security provider is current; the listener hears
// OnProviderInstalled (posted).
namespace Android.Gms.Security
{
    public static class ProviderInstaller
    {
        public static void InstallIfNeededAsync(Android.Content.Context context, IProviderInstallListener listener) =>
            Android.Runtime.ActivityThread.Post(listener.OnProviderInstalled);

        public interface IProviderInstallListener : Android.Runtime.IJavaObject
        {
            void OnProviderInstallFailed(int errorCode, Android.Content.Intent recoveryIntent);
            void OnProviderInstalled();
        }
    }
}
