// Stand-in for the vendor health-data SDK's namespace HealthDataMgr.model (not served by NuGet).
// The galratro core only names the namespace in `using` lines; this internal marker makes it exist.
namespace HealthDataMgr.model
{
    internal static class ModelNamespace
    {
    }
}
