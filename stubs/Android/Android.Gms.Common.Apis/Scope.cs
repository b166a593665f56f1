// Stand-in for com.google.android.gms.common.api.Scope.
namespace Android.Gms.Common.Apis
{
    public class Scope : Java.Lang.Object
    {
        public Scope(string scopeUri) { ScopeUri = scopeUri; }
        public string ScopeUri { get; }
    }
}
