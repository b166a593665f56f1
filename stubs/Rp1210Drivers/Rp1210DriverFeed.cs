// Stand-in feed for the RP1210 driver stand-ins: lets a test hand a driver adapters (found by a scan,
// connectable) and bus messages (read by connected clients of the named protocol).
using System;
using System.Runtime.InteropServices;

namespace Rp1210Drivers
{
    /// <summary>
    /// Each call loads the driver's own shared library, named "lib" plus the lower-cased driver
    /// name plus ".so" (driver "DG" loads libdg.so), then binds its StandIn_ exports and calls one.
    /// </summary>
    public static class Rp1210DriverFeed
    {
        public static void Reset(string driver)
        {
            Native(driver).Reset();
        }

        public static void AddAdapter(string driver, string uniqueId, int status, string discoveryString)
        {
            Native(driver).AddAdapter(uniqueId, status, discoveryString);
        }

        public static void AddMessage(string driver, string protocol, byte[] data)
        {
            Native(driver).AddMessage(protocol, data, data.Length);
        }

        public static int SentCount(string driver)
        {
            return Native(driver).SentCount();
        }

        private static Exports Native(string driver)
        {
            var handle = NativeLibrary.Load("lib" + driver.ToLowerInvariant() + ".so", typeof(Rp1210DriverFeed).Assembly, null);
            return new Exports
            {
                Reset = Marshal.GetDelegateForFunctionPointer<ResetDelegate>(NativeLibrary.GetExport(handle, "StandIn_Reset")),
                AddAdapter = Marshal.GetDelegateForFunctionPointer<AddAdapterDelegate>(NativeLibrary.GetExport(handle, "StandIn_AddAdapter")),
                AddMessage = Marshal.GetDelegateForFunctionPointer<AddMessageDelegate>(NativeLibrary.GetExport(handle, "StandIn_AddMessage")),
                SentCount = Marshal.GetDelegateForFunctionPointer<SentCountDelegate>(NativeLibrary.GetExport(handle, "StandIn_SentCount")),
            };
        }

        private delegate void ResetDelegate();

        private delegate void AddAdapterDelegate([MarshalAs(UnmanagedType.LPUTF8Str)] string uniqueId, int status, [MarshalAs(UnmanagedType.LPUTF8Str)] string discovery);

        private delegate void AddMessageDelegate([MarshalAs(UnmanagedType.LPUTF8Str)] string protocol, byte[] data, int length);

        private delegate int SentCountDelegate();

        private class Exports
        {
            public ResetDelegate Reset;
            public AddAdapterDelegate AddAdapter;
            public AddMessageDelegate AddMessage;
            public SentCountDelegate SentCount;
        }
    }
}
