// Stand-in for com.google.android.gms.common.Scopes (OAuth scope names).
namespace Android.Gms.Common
{
    public static class Scopes
    {
        public const string FitnessActivityRead = "https://www.googleapis.com/auth/fitness.activity.read";
        public const string FitnessLocationRead = "https://www.googleapis.com/auth/fitness.location.read";
    }
}
