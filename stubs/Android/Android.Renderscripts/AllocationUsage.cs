// Stand-in for android.renderscript.Allocation usage flags (Xamarin's AllocationUsage).
namespace Android.Renderscripts
{
    [System.Flags]
    public enum AllocationUsage { Script = 1, GraphicsTexture = 2 }
}
