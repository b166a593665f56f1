/*
 * Adapts the Xvds callback interface for Android by turning each incoming callback into a .NET
 * event that app code can subscribe to. The constructor creates a DroidCallbacks object with a
 * reference back to this instance. The interface properties hand out delegates read from the
 * DroidCallbacks type, except for power notifications, which get null. Each On* method raises its
 * matching event with the arguments unchanged.
 */
using System;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Droid.Model
{
    class XvdsCallbacks : IXvdsCallbacks
    {
        /// <summary>
        /// Each event is raised only by its matching On* method below. Handlers receive exactly the
        /// arguments that method was given.
        /// </summary>
        public event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived;
        public event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived;
        public event DatapointCallbackEventHandler DatapointCallbackReceived;
        public event FaultCodeCallbackEventHandler FaultCodeCallbackReceived;
        public event FaultInformationCallbackEventHandler FaultInformationCallbackReceived;
        public event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived;
        public event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived;
        public event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived;
        public event GenericMessageCallbackEventHandler GenericMessageCallbackReceived;
        public event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived;

        #region IXvdsCallbacks

        /// <summary>
        /// Set once in the constructor. In the shown code, only the private Callbacks property
        /// reads or replaces it.
        /// </summary>
        private DroidCallbacks _callbacks;

        public XvdsCallbacks()
        {
            // Passing this means the DroidCallbacks object is built holding a reference to the
            // object that owns the events.
            _callbacks = new DroidCallbacks(this);
        }

        private DroidCallbacks Callbacks
        {
            get { return _callbacks; }
            set { _callbacks = value; }
        }

        /// <summary>
        /// These properties read members through the DroidCallbacks type name, not through the
        /// _callbacks instance. So the delegate returned is the same whichever XvdsCallbacks object
        /// is asked.
        /// </summary>
        public ConnectionStatusCallback ConnectionStatusCallback => DroidCallbacks.ConnectionStatus;

        public DataInputMsgCallback DataInputMessageCallback => DroidCallbacks.DataInputMsg;

        public DatapointWithReasonCallback DatapointCallback => DroidCallbacks.Datapoint;

        public FaultCodeCallback FaultCodeCallback => DroidCallbacks.FaultCode;

        public FaultInfoCallback FaultInformationCallback => DroidCallbacks.FaultInformation;

        public GaugeMsgCallback GaugeMessageCallback => DroidCallbacks.GaugeMessage;

        public GeneralMsgCallback GeneralMessageCallback => DroidCallbacks.GeneralMessage;

        public GenericDataInputMsgCallback GenericDataInputMessageCallback => DroidCallbacks.GenericDataInputMessage;

        public GenericMsgCallback GenericMessageCallback => DroidCallbacks.GenericMessage;

        /// <summary>
        /// Returns null, so the interface reports no delegate for power notifications.
        /// OnPowerNotificationCallback still raises its event if it is called directly.
        /// </summary>
        public PowerNotificationCallback PowerNotificationCallback => null;

        #endregion

        public void OnConnectionStatusCallback(int moduleHandle, short statusCode)
        {
            // Copying the event to a local before the null check means that if another thread
            // removes the last handler between the check and the call, it cannot cause a
            // NullReferenceException. With no subscribers the call does nothing.
            var callbackReceived = ConnectionStatusCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, statusCode);
        }
        public void OnDataInputMessageCallback(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason)
        {
            var callbackReceived = DataInputMessageCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, title, message, type, max, min, data, reason);
        }
        public void OnDatapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData)
        {
            var callbackReceived = DatapointCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, vdsid, timestamp, reasonCode, rawData, englishData, metricData,
                alternateData);
        }
        public void OnFaultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key)
        {
            var callbackReceived = FaultCodeCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, groupId, timestamp, faultId, faultData, faultLength, key);
        }
        public void OnFaultInformationCallback(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName)
        {
            var callbackReceived = FaultInformationCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, headerText, faultText, freezeFrameAvailable, freezeFrameCategoryID,
                freezeFrameCategoryName);
        }

        public void OnGaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason)
        {
            var callbackReceived = GaugeMessageCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, title, message, rangeHigh, rangeLow, value, units, reason);
        }
        public void OnGeneralMessageCallback(int moduleHandle, string title, string message, short number, string choices, int reason)
        {
            var callbackReceived = GeneralMessageCallbackReceived;
            callbackReceived?.Invoke(moduleHandle, title, message, number, choices, reason);
        }

        /// <summary>
        /// result is passed by ref through every handler in order. Each handler can overwrite it,
        /// and the caller sees the last write; for example, the caller passes 0, one handler sets
        /// 1, and the caller sees 1. With no handlers, result keeps the caller's value.
        /// responseMessagePtr and bufferSize are only forwarded; this method never reads or writes
        /// that buffer.
        /// </summary>
        public void OnGenericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar)
        {
            var callbackReceived = GenericDataInputMessageCallbackReceived;
            callbackReceived?.Invoke(message, buttonReason, iconReason, ref result, responseMessagePtr, bufferSize, passwordChar);
        }

        /// <summary>
        /// Same ref rule as the generic data-input callback: the last handler's write to result is
        /// what the caller gets back, and with no handlers it is left unchanged.
        /// </summary>
        public void OnGenericMessageCallback(string message, int buttonReason, int iconReason, ref int result)
        {
            var callbackReceived = GenericMessageCallbackReceived;
            callbackReceived?.Invoke(message, buttonReason, iconReason, ref result);
        }

        /// <summary>
        /// The IntPtr param is forwarded as is, without being dereferenced here.
        /// </summary>
        public void OnPowerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue)
        {
            var callbackReceived = PowerNotificationCallbackReceived;
            callbackReceived?.Invoke(param, powerSource, batteryFlag, batteryCurrentChargeValue);
        }
    }
}
