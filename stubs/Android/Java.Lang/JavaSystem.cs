// Stand-in for java.lang.System.
namespace Java.Lang
{
    public static class JavaSystem
    {
        public static void Exit(int status)
        {
            foreach (var a in Android.Runtime.ActivityThread.Activities.ToArray()) a.Finish();
            Android.Runtime.ActivityThread.Print("[exit " + status + "]");
        }
        public static void Gc() => System.GC.Collect();
        /// <summary>Loads lib&lt;name&gt;.so from the app folder (native stand-ins are copied there), else throws UnsatisfiedLinkError.</summary>
        public static void LoadLibrary(string libname)
        {
            var file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "lib" + libname + ".so");
            if (!System.Runtime.InteropServices.NativeLibrary.TryLoad(file, out _))
                throw new UnsatisfiedLinkError("dlopen failed: library \"lib" + libname + ".so\" not found");
        }
    }
}
