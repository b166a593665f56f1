// Stand-in for the vendor health-data SDK's HealthDataMgr.DataProcessingSystem (not served by NuGet).
// The galratro core imports it with `using static` and calls none of its members.
namespace HealthDataMgr
{
    public static class DataProcessingSystem
    {
    }
}
