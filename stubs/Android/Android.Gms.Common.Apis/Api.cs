// Stand-in for com.google.android.gms.common.api.Api (a Play services API a client asks for).
namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
        public Api(string name) { Name = name; }
        public string Name { get; }
    }
}
