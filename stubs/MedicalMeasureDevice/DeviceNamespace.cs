// Stand-in for the vendor measuring-device SDK's namespace MedicalMeasureDevice (not served by NuGet).
// The galratro core only names the namespace in `using` lines; this internal marker makes it exist.
namespace MedicalMeasureDevice
{
    internal static class DeviceNamespace
    {
    }
}
