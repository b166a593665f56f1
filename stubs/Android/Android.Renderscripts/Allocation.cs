// Stand-in for android.renderscript.Allocation: memory of a bitmap's size; copies do not move pixels (there are none here).
using Android.Graphics;

namespace Android.Renderscripts
{
    public class Allocation : Java.Lang.Object
    {
        private Allocation(Type type) { Type = type; }

        public Type Type { get; }

        public static Allocation CreateFromBitmap(RenderScript rs, Bitmap bitmap, MipmapControl mips, AllocationUsage usage) => new Allocation(new Type(bitmap.Width, bitmap.Height));
        public static Allocation CreateTyped(RenderScript rs, Type type) => new Allocation(type);

        public void CopyTo(Bitmap bitmap) { }

        public void Destroy() { }

        public enum MipmapControl { MipmapNone, MipmapFull, MipmapOnSyncToTexture }
    }
}
