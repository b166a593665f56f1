// Stand-in for Firebase.FirebaseApp: no Google services configuration here; initialising gives no app.
using Android.Content;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp InitializeApp(Context context, FirebaseOptions options) { Options = options; return null; }
        public static FirebaseOptions Options { get; private set; }

        public static FirebaseApp InitializeApp(Context context) => null;
    }
}
