// Stand-in for Xamarin.Facebook.IFacebookCallback (login outcome).
namespace Xamarin.Facebook
{
    public interface IFacebookCallback : Android.Runtime.IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }
}
