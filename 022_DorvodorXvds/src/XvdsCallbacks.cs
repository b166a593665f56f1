/*
 * Turns native callbacks into .NET events. Constructing an instance hands it to WinCallbacks as
 * the single static target; each callback method there converts native strings and calls the
 * matching On method here, and that method raises the corresponding event. The delegate properties
 * return WinCallbacks' shared static delegates, so every instance hands out the same delegate
 * objects, and only the most recently constructed instance receives the calls. Subscribers must
 * attach to that instance, because callbacks that arrive with no subscriber are dropped.
 */
using System;

namespace Dorvodor.Xvds
{
    internal class XvdsCallbacks :
        IXvdsCallbacks
    {
        /// <summary>
        /// Constructor; initializes base Windows callbacks
        /// </summary>
        public XvdsCallbacks()
        {
            // Passing this registers the instance as the static target. Creating a second
            // XvdsCallbacks silently redirects all native callbacks to the new object, and the
            // first one's events stop firing.
            Callbacks = new WinCallbacks(this);
        }

        /// <summary>
        /// <see cref="ConnectionStatusCallbackEventHandler"/> event
        /// </summary>
        public event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived;

        /// <summary>
        /// <see cref="DataInputMessageCallbackEventHandler"/> event
        /// </summary>
        public event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived;

        /// <summary>
        /// <see cref="DatapointCallbackEventHandler"/> event
        /// </summary>
        public event DatapointCallbackEventHandler DatapointCallbackReceived;

        /// <summary>
        /// <see cref="FaultCodeCallbackEventHandler"/> event
        /// </summary>
        public event FaultCodeCallbackEventHandler FaultCodeCallbackReceived;

        /// <summary>
        /// <see cref="FaultInformationCallbackEventHandler"/> event
        /// </summary>
        public event FaultInformationCallbackEventHandler FaultInformationCallbackReceived;

        /// <summary>
        /// <see cref="GaugeMessageCallbackEventHandler"/> event
        /// </summary>
        public event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived;

        /// <summary>
        /// <see cref="GeneralMessageCallbackEventHandler"/> event
        /// </summary>
        public event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived;

        /// <summary>
        /// <see cref="GenericDataInputMessageCallbackEventHandler"/> event
        /// </summary>
        public event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived;

        /// <summary>
        /// <see cref="GenericMessageCallbackEventHandler"/> event
        /// </summary>
        public event GenericMessageCallbackEventHandler GenericMessageCallbackReceived;

        /// <summary>
        /// <see cref="PowerNotificationCallbackReceived"/> event
        /// </summary>
        public event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived;

        /// <summary>
        /// Callbacks object for WIn32 UI callbacks
        /// </summary>
        private WinCallbacks Callbacks { get; set; }

        /// <summary>
        /// <see cref="IXvdsCallbacks.ConnectionStatusCallback"/> interface
        /// </summary>
        public ConnectionStatusCallback ConnectionStatusCallback 
        {
            // Returns the static delegate, not one bound to this instance. That delegate calls
            // WinCallbacks' static method, which dispatches to whatever target was stored last, no
            // matter which instance's property was read.
            get { return WinCallbacks.ConnectionStatusCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.DataInputMessageCallback"/> interface
        /// </summary>
        public DataInputMsgCallback DataInputMessageCallback 
        {
            get { return WinCallbacks.DataInputMsgCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.DatapointCallback"/> interface
        /// </summary>
        public DatapointWithReasonCallback DatapointCallback 
        {
            // The property has the DatapointWithReasonCallback type rather than DatapointCallback,
            // so anything invoking this delegate must use the eight-argument signature that
            // includes the reason code.
            get { return WinCallbacks.DatapointCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.FaultCodeCallback"/> interface
        /// </summary>
        public FaultCodeCallback FaultCodeCallback 
        {
            get { return WinCallbacks.FaultCodeCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.FaultInformationCallback"/> interface
        /// </summary>
        public FaultInfoCallback FaultInformationCallback
        {
            // Property names here differ from WinCallbacks' own (FaultInformationCallback here,
            // FaultInfoCallback there), so pair them by delegate type rather than by name when
            // editing.
            get { return WinCallbacks.FaultInfoCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.GaugeMessageCallback"/> interface
        /// </summary>
        public GaugeMsgCallback GaugeMessageCallback 
        {
            get { return WinCallbacks.GaugeMsgCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.GeneralMessageCallback"/> interface
        /// </summary>
        public GeneralMsgCallback GeneralMessageCallback 
        {
            get { return WinCallbacks.GeneralMsgCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.GenericDataInputMessageCallback"/> interface
        /// </summary>
        public GenericDataInputMsgCallback GenericDataInputMessageCallback 
        { 
            get { return WinCallbacks.GenericDataInputMsgCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.GenericMessageCallback"/> interface
        /// </summary>
        public GenericMsgCallback GenericMessageCallback  
        { 
            get { return WinCallbacks.GenericMsgCallback; }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.PowerNotificationCallback"/> interface
        /// </summary>
        public PowerNotificationCallback PowerNotificationCallback 
        { 
            get { return WinCallbacks.PowerNotificationCallback; }
        }


        /// <summary>
        /// <see cref="IXvdsCallbacks.OnConnectionStatusCallback(int, short)"/> interface
        /// </summary>
        public void OnConnectionStatusCallback(int moduleHandle, short statusCode)
        {
            // With no subscriber the event field is null, so the check skips the call and the
            // status is discarded. With several subscribers, each runs in the order it was added.
            if (ConnectionStatusCallbackReceived != null)
            {
                ConnectionStatusCallbackReceived(moduleHandle, statusCode);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnDataInputMessageCallback"/> interface
        /// </summary>
        public void OnDataInputMessageCallback(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            // The strings arrive already converted, and any of them may be null if the native
            // pointer was null.
            if (DataInputMessageCallbackReceived != null)
            {
                DataInputMessageCallbackReceived(moduleHandle, title, message, type, max, min, data, reason);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnDatapointCallback"/> interface
        /// </summary>
        public void OnDatapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            if (DatapointCallbackReceived != null)
            {
                DatapointCallbackReceived(moduleHandle, vdsid, timestamp, reasonCode, rawData, englishData, metricData, alternateData);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnFaultCodeCallback"/> interface
        /// </summary>
        public void OnFaultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            // faultData is still native memory; a subscriber that needs the bytes can copy
            // faultLength of them out, for example with Marshal.Copy.
            if (FaultCodeCallbackReceived != null)
            {
                FaultCodeCallbackReceived(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnFaultInformationCallback"/> interface
        /// </summary>
        public void OnFaultInformationCallback(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            if (FaultInformationCallbackReceived != null)
            {
                FaultInformationCallbackReceived(moduleHandle, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID, freezeFrameCategoryName);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnGaugeMessageCallback"/> interface
        /// </summary>
        public void OnGaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            // No check is made that value lies between rangeLow and rangeHigh; subscribers get the
            // numbers exactly as sent.
            if (GaugeMessageCallbackReceived != null)
            {
                GaugeMessageCallbackReceived(moduleHandle, title, message, rangeHigh, rangeLow, value, units, reason);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnGeneralMessageCallback"/> interface
        /// </summary>
        public void OnGeneralMessageCallback(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            // number and choices are forwarded side by side, and nothing here checks that they
            // agree with each other.
            if (GeneralMessageCallbackReceived != null)
            {
                GeneralMessageCallbackReceived(moduleHandle, title, message, number, choices, reason);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnGenericDataInputMessageCallback"/> interface
        /// </summary>
        public void OnGenericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            // If nobody subscribes, result keeps the value the native caller supplied and the
            // response buffer is left untouched. With several subscribers the same ref variable
            // passes through each in turn, so the last one to assign it decides the value
            // returned.
            if (GenericDataInputMessageCallbackReceived != null)
            {
                GenericDataInputMessageCallbackReceived(message, buttonReason, iconReason, ref result, responseMessagePtr, bufferSize, passwordChar);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnGenericMessageCallback"/> interface
        /// </summary>
        public void OnGenericMessageCallback(string message, int buttonReason, int iconReason, ref int result)
        {
            // The same rule applies to result: with no subscriber it stays as supplied, and among
            // several handlers the last assignment wins. For example, handlers setting 1 and then
            // 2 return 2.
            if (GenericMessageCallbackReceived != null)
            {
                GenericMessageCallbackReceived(message, buttonReason, iconReason, ref result);
            }
        }

        /// <summary>
        /// <see cref="IXvdsCallbacks.OnPowerNotificationCallback"/> interface
        /// </summary>
        public void OnPowerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            // Unlike most events here, this one receives the opaque param pointer instead of a
            // module handle. The power source and battery flags are raised exactly as native code
            // passed them.
            if (PowerNotificationCallbackReceived != null)
            {
                PowerNotificationCallbackReceived(param, powerSource, batteryFlag, batteryCurrentChargeValue);
            }
        }
    }
}
