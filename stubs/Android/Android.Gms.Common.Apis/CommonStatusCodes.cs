// Stand-in for com.google.android.gms.common.api.CommonStatusCodes.
namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
    }
}
