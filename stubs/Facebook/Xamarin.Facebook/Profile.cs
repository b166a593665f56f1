// Stand-in for Xamarin.Facebook.Profile: the signed-in user's public profile.
namespace Xamarin.Facebook
{
    public class Profile : Java.Lang.Object
    {
        static Profile current;

        /// <summary>
        /// The SDK's constructor takes a middle name, a full name and a link rather than an e-mail;
        /// this stub takes the e-mail instead.
        /// </summary>
        public Profile(string id, string firstName, string lastName, string email)
        {
            Id = id; FirstName = firstName; LastName = lastName; Email = email;
        }

        public string Id { get; }
        public string FirstName { get; }
        public string LastName { get; }
        /// <summary>Stand-in only: the e-mail the Graph "me" request answers with (granted permission).</summary>
        public string Email { get; }

        public static Profile CurrentProfile
        {
            get => current;
            set
            {
                var old = current;
                current = value;
                ProfileTracker.Notify(old, value);
            }
        }

        public Android.Net.Uri GetProfilePictureUri(int width, int height)
        {
            return Android.Net.Uri.Parse("https://graph.facebook.com/" + Id + "/picture?width=" + width + "&height=" + height);
        }
    }
}
