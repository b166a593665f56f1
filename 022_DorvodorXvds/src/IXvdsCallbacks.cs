/*
 * Lays out, as a contract with no behavior of its own, how the engine's native callbacks reach
 * .NET code. Each of the ten notification kinds has three members that share one stem: a delegate
 * property, an On... method and a ...CallbackReceived event. The property's type is the parameter
 * of one callback setter in IXvdsApi, such as PowerNotificationCallback for
 * WI_SubscribePowerNotifications.
 */
using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The callbacks the native xVDS engine is given, raised again as .NET events.
    /// </summary>
    public interface IXvdsCallbacks
    {
        event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived;

        event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived;

        event DatapointCallbackEventHandler DatapointCallbackReceived;

        event FaultCodeCallbackEventHandler FaultCodeCallbackReceived;

        event FaultInformationCallbackEventHandler FaultInformationCallbackReceived;

        event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived;

        event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived;

        event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived;

        event GenericMessageCallbackEventHandler GenericMessageCallbackReceived;

        event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived;

        /// <summary>
        /// The engine keeps only a function pointer, which the garbage collector cannot see. The
        /// delegate a getter yields must therefore stay referenced for as long as the engine may
        /// call it.
        /// </summary>
        ConnectionStatusCallback ConnectionStatusCallback { get; }

        DataInputMsgCallback DataInputMessageCallback { get; }

        DatapointWithReasonCallback DatapointCallback { get; }

        FaultCodeCallback FaultCodeCallback { get; }

        FaultInfoCallback FaultInformationCallback { get; }

        GaugeMsgCallback GaugeMessageCallback { get; }

        GeneralMsgCallback GeneralMessageCallback { get; }

        GenericDataInputMsgCallback GenericDataInputMessageCallback { get; }

        GenericMsgCallback GenericMessageCallback { get; }

        PowerNotificationCallback PowerNotificationCallback { get; }

        void OnConnectionStatusCallback(int moduleHandle, short statusCode);

        void OnDataInputMessageCallback(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason);

        void OnDatapointCallback(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData);

        /// <summary>
        /// faultData arrives as a bare pointer with faultLength beside it, so no managed copy is
        /// made for the handler.
        /// </summary>
        void OnFaultCodeCallback(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key);

        void OnFaultInformationCallback(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName);

        void OnGaugeMessageCallback(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason);

        void OnGeneralMessageCallback(int moduleHandle, string title, string message, short number, string choices, int reason);

        /// <summary>
        /// result is passed by reference, so whatever the handler stores in it is what the native
        /// caller reads back. responseMessagePtr is a bare pointer, so a text reply has to be
        /// written through it by hand rather than returned.
        /// </summary>
        void OnGenericDataInputMessageCallback(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar);

        void OnGenericMessageCallback(string message, int buttonReason, int iconReason, ref int result);

        void OnPowerNotificationCallback(IntPtr param, PowerSource powerSource, BatteryStatus batteryFlag, int batteryCurrentChargeValue);
    }
}
