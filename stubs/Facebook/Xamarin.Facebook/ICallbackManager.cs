// Stand-in for Xamarin.Facebook.ICallbackManager: hands an activity result to the registered login callback.
using Android.Content;

namespace Xamarin.Facebook
{
    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }
}
