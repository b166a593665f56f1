/*
 * Bridges native callbacks into managed code. A static constructor builds one delegate per
 * callback kind, each pointing at a private static method, and exposes them through static
 * properties whose delegates native code invokes through function pointers. When a callback fires,
 * its method converts each UTF-16 string pointer with Marshal.PtrToStringUni and forwards the call
 * to the single IXvdsCallbacks object stored by the most recent constructor call. An instance must
 * therefore be constructed before any callback fires, and each later construction redirects every
 * callback to the new target.
 */
using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Class for managing .Net wrapping around Windows callback 
    /// function signatures.
    /// </summary>
    internal class WinCallbacks
    {
        /// <summary>
        /// Static member of the XvdsCallbacks interface; this gets called
        /// via the native function pointer
        /// </summary>
        private static IXvdsCallbacks xvdsCallback;

        /// <summary>
        /// Constructor; stores the callback object that will receive all callbacks.
        /// </summary>
        /// <param name="callbacks">Callback object that will receive all callbacks</param>
        public WinCallbacks(IXvdsCallbacks callbacks)
        {
            // The target is static and shared by every instance, so whichever constructor ran last
            // receives all callbacks. Until one runs, the field is null and every callback method
            // below throws NullReferenceException on its forwarding call.
            xvdsCallback = callbacks;
        }

        /// <summary>
        /// Static constructor; sets delegates to private static methods defined in this
        /// class to respond to window callback messages.
        /// </summary>
        static WinCallbacks()
        {
            // This runs once, before the type is first used, so all ten delegates exist before any
            // property below is read. Each wraps a static method, so none of them depends on an
            // instance existing.
            ConnectionStatusCallback = new ConnectionStatusCallback(CallbackConnectionStatusReceived);
            DataInputMsgCallback = new DataInputMsgCallback(CallbackDataInputMessageReceived);
            DatapointCallback = new DatapointWithReasonCallback(CallbackDatapointReceived);
            FaultCodeCallback = new FaultCodeCallback(CallbackFaultCodeReceived);
            FaultInfoCallback = new FaultInfoCallback(CallbackFaultInformationReceived);
            GaugeMsgCallback = new GaugeMsgCallback(CallbackGaugeMessageReceived);
            GeneralMsgCallback = new GeneralMsgCallback(CallbackGeneralMessageReceived);
            GenericDataInputMsgCallback = new GenericDataInputMsgCallback(CallbackGenericDataInputMessageReceived);
            GenericMsgCallback = new GenericMsgCallback(CallbackGenericMessageReceived);
            PowerNotificationCallback = new PowerNotificationCallback(CallbackPowerNotificationReceived);
        }

        /// <summary>
        /// Holding the delegates in static properties keeps them reachable for the life of the
        /// type. This matters because the garbage collector cannot see references held only by
        /// native code, and a delegate created and handed out without a managed reference could be
        /// collected while native code still calls it.
        /// </summary>
        public static ConnectionStatusCallback ConnectionStatusCallback { get; private set; }
        public static DataInputMsgCallback DataInputMsgCallback { get; private set; }
        public static DatapointWithReasonCallback DatapointCallback { get; private set; }
        public static FaultCodeCallback FaultCodeCallback { get; private set; }
        public static FaultInfoCallback FaultInfoCallback { get; private set; }
        public static GaugeMsgCallback GaugeMsgCallback { get; private set; }
        public static GeneralMsgCallback GeneralMsgCallback { get; private set; }
        public static GenericDataInputMsgCallback GenericDataInputMsgCallback { get; private set; }
        public static GenericMsgCallback GenericMsgCallback { get; private set; }
        public static PowerNotificationCallback PowerNotificationCallback { get; private set; }

        /// <summary>
        /// Function pointer for ConnectionStatusCallback
        /// </summary>
        private static void CallbackConnectionStatusReceived(int moduleHandle, short statusCode)
        {
            // The status code is forwarded unchanged as a raw short, with no conversion or range
            // check.
            xvdsCallback.OnConnectionStatusCallback(moduleHandle, statusCode);
        }
        
        /// <summary>
        /// Function pointer for DataInputMessageCallback
        /// </summary>
        private static void CallbackDataInputMessageReceived(int moduleHandle, IntPtr title, IntPtr message, short type, IntPtr max, IntPtr min, IntPtr data, int reason)
        {
            // PtrToStringUni reads UTF-16 characters up to the first null character and returns
            // null for IntPtr.Zero, so any of these five strings may reach the handler as null.
            string titleString = System.Runtime.InteropServices.Marshal.PtrToStringUni(title);
            string messageString = System.Runtime.InteropServices.Marshal.PtrToStringUni(message);
            string maxString = System.Runtime.InteropServices.Marshal.PtrToStringUni(max);
            string minString = System.Runtime.InteropServices.Marshal.PtrToStringUni(min);
            string dataString = System.Runtime.InteropServices.Marshal.PtrToStringUni(data);

            xvdsCallback.OnDataInputMessageCallback(moduleHandle, titleString, messageString, type, maxString, minString, dataString, reason);
        }

        /// <summary>
        /// Function pointer for DatapointCallback
        /// </summary>
        private static void CallbackDatapointReceived(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, IntPtr rawData, IntPtr englishData, IntPtr metricData, IntPtr alternateData)
        {
            // The same conversion is applied to the four text forms of the datapoint value.
            // reasonCode is already typed as NotificationType by the delegate signature, so it
            // passes through without conversion.
            string rawDataString = System.Runtime.InteropServices.Marshal.PtrToStringUni(rawData);
            string englishDataString = System.Runtime.InteropServices.Marshal.PtrToStringUni(englishData);
            string metricDataString = System.Runtime.InteropServices.Marshal.PtrToStringUni(metricData);
            string alternateDataString = System.Runtime.InteropServices.Marshal.PtrToStringUni(alternateData);

            xvdsCallback.OnDatapointCallback(moduleHandle, vdsid, timestamp, reasonCode, rawDataString, englishDataString, metricDataString, alternateDataString);
        }

        /// <summary>
        /// Function pointer for FaultCodeCallback
        /// </summary>
        private static void CallbackFaultCodeReceived(int moduleHandle, int groupId, uint timestamp, long faultId, System.IntPtr faultData, uint faultLength, int key)
        {
            // Nothing is converted here. faultData stays a raw native pointer and faultLength
            // travels with it, so the handler receives the fault bytes as native memory plus their
            // length.
            xvdsCallback.OnFaultCodeCallback(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }

        /// <summary>
        /// Function pointer for FaultInfoCallback
        /// </summary>
        private static void CallbackFaultInformationReceived(int moduleHandle, IntPtr headerText, IntPtr faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            // Only the header and fault text are converted. freezeFrameCategoryName is passed on
            // as an untouched IntPtr, so the handler must convert it itself if it needs the text.
            string headerString = System.Runtime.InteropServices.Marshal.PtrToStringUni(headerText);
            string faultString = System.Runtime.InteropServices.Marshal.PtrToStringUni(faultText);

            xvdsCallback.OnFaultInformationCallback(moduleHandle, headerString, faultString, freezeFrameAvailable, freezeFrameCategoryID, freezeFrameCategoryName);
        }

        /// <summary>
        /// Function pointer for GaugeMessageCallback
        /// </summary>
        private static void CallbackGaugeMessageReceived(int moduleHandle, IntPtr title, IntPtr message, int rangeHigh, int rangeLow, int value, System.IntPtr units, int reason)
        {
            // rangeHigh, rangeLow and value are plain ints and pass straight through; only title,
            // message and units need string conversion.
            string titleString = System.Runtime.InteropServices.Marshal.PtrToStringUni(title);
            string messageString = System.Runtime.InteropServices.Marshal.PtrToStringUni(message);
            string unitsString = System.Runtime.InteropServices.Marshal.PtrToStringUni(units);

            xvdsCallback.OnGaugeMessageCallback(moduleHandle, titleString, messageString, rangeHigh, rangeLow, value, unitsString, reason);
        }

        /// <summary>
        /// Function pointer for GeneralMessageCallback
        /// </summary>
        private static void CallbackGeneralMessageReceived(int moduleHandle, IntPtr title, IntPtr message, short number, IntPtr choices, int reason)
        {
            // choices arrives as one native string and is forwarded as one string; any splitting
            // into separate choices is left to the handler.
            string titleString = System.Runtime.InteropServices.Marshal.PtrToStringUni(title);
            string messageString = System.Runtime.InteropServices.Marshal.PtrToStringUni(message);
            string choicesString = System.Runtime.InteropServices.Marshal.PtrToStringUni(choices);

            xvdsCallback.OnGeneralMessageCallback(moduleHandle, titleString, messageString, number, choicesString, reason);
        }

        /// <summary>
        /// Function pointer for GenericDataInputMsgCallback
        /// </summary>
        private static void CallbackGenericDataInputMessageReceived(IntPtr message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            // This callback carries no module handle. result is passed by ref, so a value the
            // handler assigns flows back to the native caller. responseMessagePtr and bufferSize
            // are forwarded raw, leaving that buffer as native memory for the handler.
            string messageString = System.Runtime.InteropServices.Marshal.PtrToStringUni(message);

            xvdsCallback.OnGenericDataInputMessageCallback(messageString, buttonReason, iconReason, ref result, responseMessagePtr, bufferSize, passwordChar);
        }

        /// <summary>
        /// Function pointer for GenericMsgCallback
        /// </summary>
        private static void CallbackGenericMessageReceived(IntPtr message, int buttonReason, int iconReason, ref int result)
        {
            // As in the data-input variant, result is by ref, so the handler's answer is written
            // back into the native caller's integer.
            string messageString = System.Runtime.InteropServices.Marshal.PtrToStringUni(message);

            xvdsCallback.OnGenericMessageCallback(messageString, buttonReason, iconReason, ref result);
        }

        /// <summary>
        /// Function pointer for PowerNotificationCallback
        /// </summary>
        private static void CallbackPowerNotificationReceived(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            // All four arguments, including the opaque param pointer, are forwarded unchanged with
            // no conversion.
            xvdsCallback.OnPowerNotificationCallback(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }
    }
}
