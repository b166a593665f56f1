// Stand-in for Xamarin.Facebook.GraphRequest: the "me" request is answered from the signed-in user's profile
// (only the fields asked for); without a signed-in user the response carries no JSON.
using System.Threading.Tasks;
using Android.OS;
using Org.Json;

namespace Xamarin.Facebook
{
    public class GraphRequest : Java.Lang.Object
    {
        readonly AccessToken token;
        readonly IGraphJSONObjectCallback callback;

        GraphRequest(AccessToken token, IGraphJSONObjectCallback callback) { this.token = token; this.callback = callback; }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);

        public void ExecuteAsync()
        {
            // The callback runs on a thread-pool thread in this stub, while the SDK's ExecuteAsync
            // delivers it on the UI thread.
            Task.Run(() =>
            {
                JSONObject json = null;
                var profile = Profile.CurrentProfile;
                if (token != null && profile != null && profile.Id == token.UserId)
                {
                    var fields = Parameters?.GetString("fields") ?? "id,name";
                    json = new JSONObject();
                    foreach (var field in fields.Split(','))
                    {
                        switch (field.Trim())
                        {
                            case "id": json.Put("id", profile.Id); break;
                            case "name": json.Put("name", profile.FirstName + " " + profile.LastName); break;
                            case "email": if (profile.Email != null) json.Put("email", profile.Email); break;
                        }
                    }
                }
                callback?.OnCompleted(json, new GraphResponse(json));
            });
        }

        public interface IGraphJSONObjectCallback : Android.Runtime.IJavaObject
        {
            void OnCompleted(JSONObject p0, GraphResponse p1);
        }
    }
}
