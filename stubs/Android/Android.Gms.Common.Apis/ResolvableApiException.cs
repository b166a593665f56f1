// Stand-in for com.google.android.gms.common.api.ResolvableApiException: the fix is a system prompt, started for a result.
namespace Android.Gms.Common.Apis
{
    public class ResolvableApiException : ApiException
    {
        public ResolvableApiException(int statusCode) : base(statusCode) { }
        public void StartResolutionForResult(Android.App.Activity activity, int requestCode) =>
            activity.StartActivityForResult(new Android.Content.Intent("com.google.android.gms.location.settings.CHECK_SETTINGS"), requestCode);
    }
}
