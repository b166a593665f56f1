// Stand-in for Xamarin.Facebook.Login.LoginResult.
namespace Xamarin.Facebook.Login
{
    /// <summary>
    /// Holds only the access token of a sign-in, without the SDK's granted and denied permission
    /// sets.
    /// </summary>
    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken) { AccessToken = accessToken; }
        public AccessToken AccessToken { get; }
    }
}
