// Stand-in for the namespace Plugin.Fingerprint.Exceptions, which 015 imports but takes no type from; a namespace
// exists in an assembly only through a type, so this internal one keeps it.
namespace Plugin.Fingerprint.Exceptions
{
    internal static class FingerprintExceptionsNamespace
    {
    }
}
