// Stand-in for Xamarin.Facebook.AccessToken: the token of the signed-in Facebook user (none until a login succeeds).
namespace Xamarin.Facebook
{
    public class AccessToken : Java.Lang.Object
    {
        public AccessToken(string token, string userId) { Token = token; UserId = userId; }

        public static AccessToken CurrentAccessToken { get; set; }

        public string Token { get; }
        public string UserId { get; }
    }
}
