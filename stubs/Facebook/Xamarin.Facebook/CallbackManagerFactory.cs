// Stand-in for Xamarin.Facebook.CallbackManagerFactory.
using System.Collections.Generic;
using Android.Content;

namespace Xamarin.Facebook
{
    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        internal sealed class CallbackManager : ICallbackManager
        {
            internal readonly List<IFacebookCallback> Callbacks = new List<IFacebookCallback>();

            /// <summary>
            /// Returns true whenever any callback is registered, whatever the request code, and
            /// never calls a callback, unlike the SDK's manager, which dispatches by request code.
            /// </summary>
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => Callbacks.Count > 0;
        }
    }
}
