// Stand-in for Firebase.Iid.FirebaseInstanceId: without Firebase/Play services there is no push token (null).
namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => null;
    }
}
