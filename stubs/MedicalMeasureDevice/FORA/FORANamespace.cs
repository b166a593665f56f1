// Stand-in for the vendor measuring-device SDK's namespace MedicalMeasureDevice.FORA (not served by NuGet).
// The galratro core only names the namespace in `using` lines; this internal marker makes it exist.
namespace MedicalMeasureDevice.FORA
{
    internal static class FORANamespace
    {
    }
}
