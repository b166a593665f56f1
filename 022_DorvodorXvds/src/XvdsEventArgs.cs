using System;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Signature for connection status callback handler
    /// </summary>
    public delegate void ConnectionStatusCallbackEventHandler(int moduleHandle, short statusCode);

    /// <summary>
    /// Signature for data input message callback handler
    /// </summary>
    public delegate void DataInputMessageCallbackEventHandler(int moduleHandle, string title, string message, short type, string max, string min, string data, int reason);

    /// <summary>
    /// Signature for datapoint callback handler
    /// </summary>
    public delegate void DatapointCallbackEventHandler(int moduleHandle, uint vdsid, uint timestamp, NotificationType reasonCode, string rawData, string englishData, string metricData, string alternateData);

    /// <summary>
    /// Signature for fault code callback handler
    /// </summary>
    public delegate void FaultCodeCallbackEventHandler(int moduleHandle, int groupId, uint timestamp, long faultId, IntPtr faultData, uint faultLength, int key);

    /// <summary>
    /// Signature for fault information callback handler
    /// </summary>
    public delegate void FaultInformationCallbackEventHandler(int moduleHandle, string headerText, string faultText, bool freezeFrameAvailable, int freezeFrameCategoryID, IntPtr freezeFrameCategoryName);

    /// <summary>
    /// Signature for gauge message callback handler
    /// </summary>
    public delegate void GaugeMessageCallbackEventHandler(int moduleHandle, string title, string message, int rangeHigh, int rangeLow, int value, string units, int reason);

    /// <summary>
    /// Signature for general message callback handler
    /// </summary>
    public delegate void GeneralMessageCallbackEventHandler(int moduleHandle, string title, string message, short number, string choices, int reason);

    /// <summary>
    /// Signature for generic data input message callback handler
    /// </summary>
    public delegate void GenericDataInputMessageCallbackEventHandler(string message, int buttonReason, int iconReason, ref int result, IntPtr responseMessagePtr, int bufferSize, char passwordChar);

    /// <summary>
    /// Signature for generic message callback handler
    /// </summary>
    public delegate void GenericMessageCallbackEventHandler(string message, int buttonReason, int iconReason, ref int result);

    /// <summary>
    /// Signature for connection status callback
    /// </summary>
    public delegate void ConnectionStatusCallback(int ModHandle, short StatusCode);

    /// <summary>
    /// Signature for data input message callback
    /// </summary>
    public delegate void DataInputMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, short Type, IntPtr Max, IntPtr Min, IntPtr Data, int Reason);

    /// <summary>
    /// Signature for datapoint callback
    /// </summary>
    public delegate void DatapointCallback(int ModHandle, uint Vdsid, uint Timestamp, IntPtr RawData,
                                           IntPtr EnglishData, IntPtr MetricData, IntPtr AlternateData);

    /// <summary>
    /// Signature for datapoint callback with reason code
    /// </summary>
    public delegate void DatapointWithReasonCallback(int lModHandle, uint Vdsid, uint ulTimestamp, NotificationType ulReasonCode, 
                                                     IntPtr szRawData, IntPtr szEnglishData, IntPtr szMetricData, IntPtr szAltData);

    /// <summary>
    /// Signature for fault code callback
    /// </summary>
    public delegate void FaultCodeCallback(int ModHandle, int GroupID, uint Timestamp, long FaultID, IntPtr FaultData, uint FaultLen, int Key);

    /// <summary>
    /// Signature for fault information callback
    /// </summary>
    public delegate void FaultInfoCallback(int ModHandle, IntPtr HeaderText, IntPtr FaultInfo,
                                           bool FreezeFrameAvailable, int FreezeFrameCategoryID, IntPtr FreezeFrameCategoryName);

    /// <summary>
    /// Signature for gauge message callback
    /// </summary>
    public delegate void GaugeMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, int RangeHi, int RangeLo, int Value, IntPtr Units, int Reason);

    /// <summary>
    /// Sigature for general message callback
    /// </summary>
    public delegate void GeneralMsgCallback(int ModHandle, IntPtr Title, IntPtr Msg, short Num, IntPtr Choices, int Reason);

    /// <summary>
    /// Signature for generic data input message callback
    /// </summary>
    public delegate void GenericDataInputMsgCallback(IntPtr Msg, int ButtonReason, int IconReason, ref int Result, IntPtr ResponseMsgText, int BufSize, char PasswordChar);

    /// <summary>
    /// Signature for generic message callback
    /// </summary>
    public delegate void GenericMsgCallback(IntPtr Msg, int ButtonReason, int IconReason, ref int Result);

    /// <summary>
    /// Signature for heartbeat callback
    /// </summary>
    public delegate void HeartbeatCallback();
}
