// Stand-in for Xamarin.Facebook.Login.LoginManager: the Facebook sign-in service. It answers "cancelled" unless a test
// has set the profile that signs in (SignInAs); then the token and profile become current and the callback succeeds.
using System.Collections.Generic;
using Android.App;

namespace Xamarin.Facebook.Login
{
    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        /// <summary>Stand-in only: the Facebook user who will sign in next (null = the user cancels).</summary>
        public static Profile SignInAs { get; set; }

        IFacebookCallback callback;

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            this.callback = callback;
            (callbackManager as CallbackManagerFactory.CallbackManager)?.Callbacks.Add(callback);
        }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            var profile = SignInAs;
            if (profile == null)
            {
                callback?.OnCancel();
                return;
            }
            var token = new AccessToken(System.Guid.NewGuid().ToString("N"), profile.Id);
            AccessToken.CurrentAccessToken = token;
            Profile.CurrentProfile = profile;
            callback?.OnSuccess(new LoginResult(token));
        }

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.CurrentProfile = null;
        }
    }
}
