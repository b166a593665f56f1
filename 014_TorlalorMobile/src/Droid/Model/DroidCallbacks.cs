/*
 * Forwards callbacks from the native XVDS library to one managed IXvdsCallbacks listener. Each
 * callback kind is exposed as a static delegate property that can be handed to native code; its
 * handler converts any zero-terminated UTF-32 text pointers to strings and passes everything on to
 * the listener held in a static field. Because that field is static, constructing a DroidCallbacks
 * with a listener rebinds every callback at once, and a listener must be set this way before
 * native code calls any of them. Pointers carrying non-text data, and the ref results of the
 * generic message callbacks, pass through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Dorvodor.Rp1210.Mobile.Defaults;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Droid.Model
{
    class DroidCallbacks
    {
        /// <summary>
        /// Shared by all instances and by every static handler; the most recent constructor call
        /// with a listener wins.
        /// </summary>
        private static IXvdsCallbacks _listener;

        public DroidCallbacks(IXvdsCallbacks callbacks)
        {
            DroidCallbacks._listener = callbacks;
        }

        /// <summary>
        /// The instance the app asks for the version its cached settings belong to; it binds no
        /// listener.
        /// </summary>
        public static DroidCallbacks Singleton { get; } = new DroidCallbacks();

        /// <summary>
        /// Leaves the listener untouched, so creating the singleton neither sets nor clears it.
        /// </summary>
        private DroidCallbacks()
        {
        }

        /// <summary>
        /// Returns the running app version, which cached settings are compared with.
        /// </summary>
        public string CallRefreshRequiredCallback()
        {
            return App.Version;
        }

        /*
            * Strings that are passed through the connection status, data input, datapoint, fault code, fault
            * information, gauge message, General message, Generic data input, and Generic message callback functions.
        */
        private static string IntPtrToUtf32String(IntPtr ptr)
        {
            // A null pointer maps to a null string rather than an empty one, so the listener can
            // tell absent text from empty text.
            if (IntPtr.Zero == ptr)
            {
                return null;
            }

            StringBuilder stringBuilder = new StringBuilder();
            IntPtr utf32CharPtr = ptr;
            // Reads one 4-byte unit at a time until a zero unit; for units 0x48, 0x69, 0 the
            // result is "Hi".
            while (true)
            {
                int utf32 = Marshal.ReadInt32(utf32CharPtr);
                if (utf32 == 0)
                {
                    break;
                }

                // Each unit is cast straight to a char rather than decoded through an Encoding.
                stringBuilder.Append((char)utf32);
                // The pointer is advanced with 64-bit or 32-bit arithmetic to match the process's
                // pointer size; either way the step is 4 bytes, one UTF-32 unit.
                if (IntPtr.Size == 8)
                {
                    utf32CharPtr = new IntPtr(utf32CharPtr.ToInt64() + 4);
                }
                else
                {
                    utf32CharPtr = new IntPtr(utf32CharPtr.ToInt32() + 4);
                }
            }

            return stringBuilder.ToString();
        }

        /*
         * Connection status callback sent from XVDS.
         */
        public static ConnectionStatusCallback ConnectionStatus { get; private set; } = CallbackConnectionStatusReceived;

        private static void CallbackConnectionStatusReceived(int moduleHandle, short statusCode)
        {
            _listener.OnConnectionStatusCallback(moduleHandle, statusCode);
        }

        /*
         * Data input message callback sent from XVDS.
         */
        public static DataInputMsgCallback DataInputMsg { get; private set; } = CallbackDataInputMessageReceived;

        /// <summary>
        /// Converts the five text pointers, any null one arriving at the listener as null, while
        /// type and reason pass as given.
        /// </summary>
        private static void CallbackDataInputMessageReceived(int moduleHandle, IntPtr title, IntPtr message, 
            short type, IntPtr max, IntPtr min, IntPtr data, int reason)
        {
            string titleStr = IntPtrToUtf32String(title);
            string messageStr = IntPtrToUtf32String(message);
            string maxStr = IntPtrToUtf32String(max);
            string minStr = IntPtrToUtf32String(min);
            string dataStr = IntPtrToUtf32String(data);
            _listener.OnDataInputMessageCallback(moduleHandle, titleStr, messageStr,
                type, maxStr, minStr, dataStr, reason);
        }

        /*
         * Datapoint callback sent from XVDS.
         */
        public static DatapointWithReasonCallback Datapoint { get; private set; } = CallbackDatapointReceived;

        /// <summary>
        /// All four data pointers are read as UTF-32 text; vdsid, timestamp and reasonCode are
        /// forwarded unchanged.
        /// </summary>
        private static void CallbackDatapointReceived(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, 
            IntPtr rawData, IntPtr englishData, IntPtr metricData, IntPtr alternateData)
        {
            string rawDataStr = IntPtrToUtf32String(rawData);
            string englishDataStr = IntPtrToUtf32String(englishData);
            string metricStr = IntPtrToUtf32String(metricData);
            string alternateDataStr = IntPtrToUtf32String(alternateData);
            _listener.OnDatapointCallback(moduleHandle, vdsid, timestamp, reasonCode, 
                rawDataStr, englishDataStr, metricStr, alternateDataStr);
        }

        /*
         * Fault code callback sent from XVDS.
         */
        public static FaultCodeCallback FaultCode { get; private set; } = CallbackFaultCodeReceived;

        /// <summary>
        /// No text is converted here: faultData is a raw buffer passed on together with faultLength
        /// for the listener to read.
        /// </summary>
        private static void CallbackFaultCodeReceived(int moduleHandle, int groupId, uint timestamp, 
            long faultId, IntPtr faultData, uint faultLength, int key)
        {
            _listener.OnFaultCodeCallback(moduleHandle, groupId, timestamp, faultId, 
                faultData, faultLength, key);
        }

        /// <summary>
        /// Fault information callback sent from XVDS.
        /// </summary>
        public static FaultInfoCallback FaultInformation { get; private set; } = CallbackFaultInformationReceived;

        /// <summary>
        /// Only the header and fault text are converted; freezeFrameCategoryName is forwarded as a
        /// raw pointer.
        /// </summary>
        private static void CallbackFaultInformationReceived(int moduleHandle, IntPtr headerText, IntPtr faultText, 
            bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            string headerStr = IntPtrToUtf32String(headerText);
            string faultStr = IntPtrToUtf32String(faultText);
            _listener.OnFaultInformationCallback(moduleHandle, headerStr, faultStr, 
                freezeFrameAvailable, freezeFrameCategoryID, freezeFrameCategoryName);
        }

        /*
         * Gauge message callback sent from XVDS.
         */
        public static GaugeMsgCallback GaugeMessage { get; private set; } = CallbackGaugeMessageReceived;

        /// <summary>
        /// rangeHigh, rangeLow and value are plain integers forwarded as is; only title, message
        /// and units are read as text.
        /// </summary>
        private static void CallbackGaugeMessageReceived(int moduleHandle, IntPtr title, IntPtr message, 
            int rangeHigh, int rangeLow, int value, IntPtr units, int reason)
        {
            string titleStr = IntPtrToUtf32String(title);
            string messageStr = IntPtrToUtf32String(message);
            string unitsStr = IntPtrToUtf32String(units);
            _listener.OnGaugeMessageCallback(moduleHandle, titleStr, messageStr, 
                rangeHigh, rangeLow, value, unitsStr, reason);
        }

        /*
         * General message callback sent from XVDS.
         */
        public static GeneralMsgCallback GeneralMessage { get; private set; } = CallbackGeneralMessageReceived;

        private static void CallbackGeneralMessageReceived(int moduleHandle, IntPtr title, IntPtr message, 
            short number, IntPtr choices, int reason)
        {
            string titleStr = IntPtrToUtf32String(title);
            string messageStr = IntPtrToUtf32String(message);
            string choicesStr = IntPtrToUtf32String(choices);
            _listener.OnGeneralMessageCallback(moduleHandle, titleStr, messageStr, number,
                choicesStr, reason);
        }

        /*
         * Generic data input message callback sent from XVDS.
         */
        public static GenericDataInputMsgCallback GenericDataInputMessage { get; private set; } = CallbackGenericDataInputMessageReceived;

        /// <summary>
        /// result is passed by ref so the value the listener sets is written back to the native
        /// caller, while responseMessagePtr is forwarded unconverted together with bufferSize.
        /// </summary>
        private static void CallbackGenericDataInputMessageReceived(
            IntPtr message, int buttonReason, int iconReason, 
            ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            string messageStr = IntPtrToUtf32String(message);
            _listener.OnGenericDataInputMessageCallback(messageStr, buttonReason, iconReason, 
                ref result, responseMessagePtr, bufferSize, passwordChar);
        }

        /*
         * Generic Message callback sent from XVDS.
         */
        public static GenericMsgCallback GenericMessage { get; private set; } = CallbackGenericMessageReceived;

        /// <summary>
        /// As with the data input variant, result goes by ref so the value the listener sets
        /// reaches native code once this returns.
        /// </summary>
        private static void CallbackGenericMessageReceived(IntPtr message, int buttonReason, int iconReason, ref int result)
        {
            string messageStr = IntPtrToUtf32String(message);
            _listener.OnGenericMessageCallback(messageStr, buttonReason, iconReason, ref result);
        }
    }
}
