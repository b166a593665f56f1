/*
 * Converts strings between managed code and native zero-terminated UTF-32 buffers as a custom
 * marshaler that the runtime looks up through the static GetInstance. Native-to-managed reads the
 * buffer and leaves it in place; managed-to-native allocates an HGlobal buffer that
 * CleanUpNativeData releases.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Android.Runtime;
using Dorvodor.Rp1210.Mobile.Defaults;

namespace Torlalor.Mobile.Droid
{
    /// <summary>
    /// Keeps all members from being removed by the Xamarin linker, since the runtime reaches them
    /// only through the interface and GetInstance.
    /// </summary>
    [Preserve(AllMembers = true)]
    internal class Utf32StringMarshaler : ICustomMarshaler
    {
        private static Utf32StringMarshaler _instance;

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            // Reads 4-byte units up to the zero terminator and decodes them as UTF-32.
            int length = 0;
            // length counts bytes, so a two-character string stops at length 8 and the zero
            // terminator itself is not copied.
            while (Marshal.ReadInt32(pNativeData, length) != 0)
            {
                length += 4;
            }

            byte[] bytes = new byte[length];
            Marshal.Copy(pNativeData, bytes, 0, length);
            return Encoding.GetEncoding(SystemDefaults.Utf32EncodingType).GetString(bytes);
        }

        public IntPtr MarshalManagedToNative(object ManagedObj)
        {
            if (ManagedObj == null)
            {
                return IntPtr.Zero;
            }

            string str = ManagedObj as string;
            if (str == null)
            {
                throw new MarshalDirectiveException("UTF32StringMarshaler must be used on a string.");
            }

            // Appending a NUL char before encoding puts a zero unit at the end, which is where
            // native readers and MarshalNativeToManaged stop.
            byte[] convertedString = Encoding.GetEncoding(SystemDefaults.Utf32EncodingType).GetBytes(str + "\0");

            // Marshal string from managed to native
            IntPtr convertedStringPtr = Marshal.AllocHGlobal(convertedString.Length);
            Marshal.Copy(convertedString, 0, convertedStringPtr, convertedString.Length);
            return convertedStringPtr;
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            Marshal.FreeHGlobal(pNativeData);
            pNativeData = IntPtr.Zero;
        }

        public void CleanUpManagedData(object ManagedObj)
        {
        }

        public int GetNativeDataSize()
        {
            // -1 tells the runtime the native size is not fixed.
            return -1;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            // One lazily created instance serves every call site; the cookie is ignored.
            if (_instance == null)
            {
                _instance = new Utf32StringMarshaler();
            }
            return _instance;
        }
    }
}
