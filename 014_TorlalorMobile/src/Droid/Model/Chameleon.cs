/*
 * Routes RP1210 traffic through a native cmlnr32 library and gives it translator data. Load checks
 * the vendor registry, loads the library and passes it the requested implementation name and
 * device id. It then points the RP1210 API and client at the cmlnr32 vendor and calls
 * SetTranslator. SetTranslator builds a session record, an emap byte block and translator metadata
 * in unmanaged memory and passes the metadata pointer to the library. The three pointer fields own
 * that memory until ClearTranslator frees it and asks the library to clean up; Dispose and the
 * finalizer both reach ClearTranslator at most once.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Torlalor.Mobile.Model;
using Java.Lang;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Rp1210Api;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>The "key button" that allows the app to talk to the ECM.</summary>
    ///
    /// <seealso cref="Torlalor.Mobile.Model.IChameleon" />
    /// <seealso cref="System.IDisposable" />
    internal class Chameleon : IChameleon, IDisposable
    {
        /// <summary>
        /// The members take the implicit values 0, 1 and 2 and marshal as int inside
        /// TranslatorMetadata; SetTranslator only uses Normal.
        /// </summary>
        private enum ByteOrder : int
        {
            Standard,
            Normal,
            Reverse
        }

        /// <summary>Values that represent Protocols.</summary>
        private enum Protocol : int
        {
            /// <summary>An enum constant representing the CMLNR option.</summary>
            CMLNR = 1
        }

        /// <summary>Information about the session.</summary>
        private struct SessionInfo
        {
            /// <summary>The identifier.</summary>
            public ushort Id;

            /// <summary>The mode.</summary>
            public byte Mode;

            /// <summary>The state.</summary>
            public byte State;

            /// <summary>The source Address.</summary>
            public int Saddr;

            /// <summary>The bluetooth device address.</summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Bdaddr;

            /// <summary>Identifier of the vendor.</summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] Vid;

            /// <summary>The number of devices.</summary>
            public uint NumDevices;
        }

        /// <summary>Values that represent TranslatorMetadata information.</summary>
        private struct TranslatorMetadata
        {
            /// <summary>The address.</summary>
            public byte Address;

            /// <summary>The protocol.</summary>
            public Protocol Protocol;

            /// <summary>The byte order.</summary>
            public ByteOrder ByteOrder;

            /// <summary>Information describing the emap.</summary>
            public IntPtr Emap;

            /// <summary>Information describing the sessions.</summary>
            public IntPtr Session;
        }

        private const bool IsTracingEnabled = false;
        /// <summary>
        /// The cmlnr32 vendor's device is looked up by this fixed id, whatever deviceId the caller
        /// passes to Load; that argument goes only to cmlnr32_SetDeviceParams.
        /// </summary>
        private const int DeviceParamsDeviceId = 1;
        private readonly IRp1210 _rp1210;
        private readonly IRp1210Api _rp1210Api;
        private readonly IRp1210Client _rp1210Client;
        private readonly ILogService _log;
        /// <summary>
        /// The three pointers hold blocks from AllocHGlobal and are IntPtr.Zero when nothing is
        /// allocated. The metadata block holds copies of _sessionInfo and _emap, so all three are
        /// allocated and freed together.
        /// </summary>
        private IntPtr _sessionInfo;
        private IntPtr _translatorMetadata;
        private IntPtr _emap;
        /// <summary>
        /// These three fields record the arguments of the last completed Load, so an identical
        /// repeat call can be skipped.
        /// </summary>
        private string _implementation;
        private string _address;
        private short _deviceId;
        private bool _isDisposed;

        [DllImport("cmlnr32", EntryPoint = "cmlnr32_SetBluetoothAddress")]
        private static extern void cmlnr32_SetBluetoothAddress(string address);

        [DllImport("cmlnr32", EntryPoint = "cmlnr32_SetDeviceParams")]
        private static extern void cmlnr32_SetDeviceParams(string devicePrefix, short deviceId);

        [DllImport("cmlnr32", EntryPoint = "cmlnr32_SetTranslatorMetadata")]
        private static extern void cmlnr32_SetTranslatorMetadata(IntPtr translatorMetadata, ushort numberOfDevices);

        [DllImport("cmlnr32", EntryPoint = "cmlnr32_SetToolAddress")]
        private static extern void cmlnr32_SetToolAddress(byte toolAddress);

        [DllImport("cmlnr32", EntryPoint = "cmlnr32_CleanUpTranslatorMetadata")]
        private static extern void cmlnr32_CleanUpTranslatorMetadata();

        /// <summary>Initializes a new instance of the <see cref="Chameleon" /> class.</summary>
        ///
        /// <param name="rp1210">       The rp 1210.</param>
        /// <param name="rp1210Api">    The rp 1210 application programming interface.</param>
        /// <param name="rp1210Client"> The rp 1210 client.</param>
        /// <param name="log">          The log.</param>
        public Chameleon(IRp1210 rp1210, IRp1210Api rp1210Api, IRp1210Client rp1210Client, ILogService log)
        {
            _rp1210 = rp1210;
            _rp1210Api = rp1210Api;
            _rp1210Client = rp1210Client;
            _log = log;
        }

        /// <summary>Loads.</summary>
        ///
        /// <param name="implementation">The implementation.</param>
        /// <param name="deviceId">      Identifier for the device.</param>
        /// <param name="address">       The address.</param>
        public void Load(string implementation, short deviceId, string address)
        {
            // A call whose arguments match the last completed Load returns at once. On a new
            // instance the fields are null, 0 and null, so Load(null, 0, null) returns here before
            // the null check below.
            if (_implementation == implementation)
            {
                if (_deviceId == deviceId)
                {
                    if (_address == address)
                    {
                        return;
                    }
                }
            }

            if (implementation is null)
            {
                throw new ArgumentNullException(nameof(implementation));
            }

            if (_rp1210.Vendors is null)
            {
                throw new InvalidOperationException(@"_rp1210.Vendors is null");
            }

            // SingleOrDefault returns null when no vendor matches and throws
            // InvalidOperationException when several do.
            Vendor serialPortVendor = _rp1210.Vendors.SingleOrDefault(o => o.VendorFile == @"cmlnr32");

            if (serialPortVendor is null)
            {
                throw new InvalidOperationException(@"The required TorlalorDorvodorLNRCmpiso.dll was not found in the registry!");
            }

            // The requested implementation must itself be registered, although only the cmlnr32
            // vendor entry is given to the client.
            if (_rp1210.Vendors.SingleOrDefault(o => o.VendorFile == implementation) is null)
            {
                throw new InvalidOperationException(string.Format("The required {0}.dll was not found in the registry!", implementation));
            }

            // The native library has to be loaded before any of the cmlnr32_ P/Invoke calls below
            // run.
            JavaSystem.LoadLibrary(@"cmlnr32");

            cmlnr32_SetDeviceParams(implementation, deviceId);

            // From here the API calls cmlnr32; the requested implementation reaches the native
            // side only through the SetDeviceParams call above.
            _rp1210Api.SetImplementation(@"cmlnr32");

            // A null or empty address skips the native call, but DiscoveryString below is still
            // set to that same value.
            if (!string.IsNullOrEmpty(address))
            {
                cmlnr32_SetBluetoothAddress(address);
            }

            _rp1210Client.Vendor = serialPortVendor;

            _rp1210Client.DiscoveryString = address;

            Device device = serialPortVendor.SupportedDevices.SingleOrDefault(o => o.DeviceID == DeviceParamsDeviceId);

            if (device is null)
            {
                throw new InvalidOperationException(@"Chameleon.Load(): device = null;");
            }

            _rp1210Client.Device = device;

            // These fields are saved only after every check has passed, so a Load that threw
            // earlier is not skipped when it is retried with the same arguments.
            _implementation = implementation;
            _deviceId = deviceId;
            _address = address;
            SetTranslator();
        }

        /// <summary>Sets a translator.</summary>
        ///
        /// <exception cref="AccessViolationException">Thrown when an Access Violation error condition
        ///                                            occurs.</exception>
        public void SetTranslator()
        {
            // Blocks left by an earlier call are freed first, so a second call does not leak the
            // previous allocations.
            if (_translatorMetadata != IntPtr.Zero || _sessionInfo != IntPtr.Zero || _emap != IntPtr.Zero)
            {
                ClearTranslator();
            }

            // Both arrays hold exactly six bytes to fill the fixed-size fields declared with
            // SizeConst = 6.
            SessionInfo sessionInfo = new SessionInfo()
            {
                Id = 0,
                Mode = 0,
                State = 1,
                Saddr = 0,
                Bdaddr = new byte[6],
                Vid = new byte[] { 0x01, 0x00, 0x01, 0x00, 0x01, 0x00 },
                NumDevices = 1
            };

            // Marshal.SizeOf gives the unmanaged size of the struct, with the two six-byte arrays
            // laid out inline.
            int sizeOfSessionInfo = Marshal.SizeOf(sessionInfo);

            _sessionInfo = Marshal.AllocHGlobal(sizeOfSessionInfo);

            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(sessionInfo, _sessionInfo, false);

            byte[] emapBuffer = Encoding.UTF8.GetBytes(CanEmap.Chameleon);

            // The block is exactly as long as the UTF-8 encoding of CanEmap.Chameleon; no length
            // goes to the library with the pointer.
            _emap = Marshal.AllocHGlobal(emapBuffer.Length);

            Marshal.Copy(emapBuffer, 0, _emap, emapBuffer.Length);

            // The metadata stores raw pointers to the session and emap blocks, so those blocks
            // must stay allocated for as long as the library may read the metadata.
            TranslatorMetadata translatorMetadata = new TranslatorMetadata()
            {
                Address = 0,
                Protocol = Protocol.CMLNR,
                ByteOrder = ByteOrder.Normal,

                Emap = _emap,
                Session = _sessionInfo
            };

            int sizeOfTranslatorMetadata = Marshal.SizeOf(translatorMetadata);

            _translatorMetadata = Marshal.AllocHGlobal(sizeOfTranslatorMetadata);

            Marshal.StructureToPtr(translatorMetadata, _translatorMetadata, false);

            // The tool address is set before the metadata is handed over.
            cmlnr32_SetToolAddress(0xf9);

            _log.WriteLine(@"Chameleon.SetTranslator(): Attempting to call cmlnr32_SetTranslatorMetadata");
            // The count of 1 matches the single metadata record built above.
            cmlnr32_SetTranslatorMetadata(_translatorMetadata, 1);

            _log.WriteLine(@"Chameleon.SetTranslator(): cmlnr32_SetTranslatorMetadata called");
        }

        /// <summary>Clears the translator.</summary>
        public void ClearTranslator()
        {
            // Each pointer is set back to zero after it is freed, so later calls skip it. The
            // library cleanup call runs even when nothing was allocated.
            if (_sessionInfo != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_sessionInfo);
                _sessionInfo = IntPtr.Zero;
            }

            if (_translatorMetadata != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_translatorMetadata);
                _translatorMetadata = IntPtr.Zero;
            }

            if (_emap != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_emap);
                _emap = IntPtr.Zero;
            }

            _log.WriteLine(@"Chameleon.ClearTranslator(): Attempting to call cmlnr32_CleanUpTranslatorMetadata");
            cmlnr32_CleanUpTranslatorMetadata();

            _log.WriteLine(@"Chameleon.ClearTranslator(): cmlnr32_CleanUpTranslatorMetadata called");
        }

        /// <summary>Finalizes the object.</summary>
        ~Chameleon()
        {
            // The finalizer passes false but follows the same path, so unmanaged blocks are still
            // freed when Dispose was never called.
            Dispose(false);
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        ///
        /// <param name="disposing">true to release both managed and unmanaged resources; false to
        ///                         release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing. Calling ClearTranslator directly
            // does not set the flag.
            if (_isDisposed)
            {
                return;
            }

            ClearTranslator();
            _isDisposed = true;
        }

        /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed only after the cleanup has run, so the same work is not
            // done a second time during collection.
            GC.SuppressFinalize(this);
        }
    }
}
