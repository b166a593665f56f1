// Stand-in for com.google.android.gms.common.api.ApiException.
namespace Android.Gms.Common.Apis
{
    public class ApiException : Java.Lang.Exception
    {
        /// <summary>
        /// Built here from a bare status code, with the message "ApiException " plus that code; the
        /// Play services ApiException is built from a Status object instead.
        /// </summary>
        public ApiException(int statusCode) : base("ApiException " + statusCode) { StatusCode = statusCode; }
        public int StatusCode { get; }
    }
}
