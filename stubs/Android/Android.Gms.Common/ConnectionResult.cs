// Stand-in for com.google.android.gms.common.ConnectionResult (the outcome of a Play services connection).
using Android.App;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int SignInRequired = 4;

        public ConnectionResult(int errorCode) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
        /// <summary>A sign-in can resolve it.</summary>
        public bool HasResolution => ErrorCode == SignInRequired;

        /// <summary>No Google sign-in here: the resolution activity comes back cancelled.</summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            Android.Runtime.ActivityThread.Post(() => activity.ActivityResultInternal(requestCode, Result.Canceled, null));
        }
    }
}
