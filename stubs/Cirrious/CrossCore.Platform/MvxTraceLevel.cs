// Stand-in for MvvmCross v3 Cirrious.CrossCore.Platform.MvxTraceLevel.
namespace Cirrious.CrossCore.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }
}
