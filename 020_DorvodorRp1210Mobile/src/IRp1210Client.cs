using System;
using System.Collections.Generic;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Rp1210.Mobile
{
    /// <summary>
    /// Defines the standard interface for an Mobile RP1210 client.
    /// </summary>
    public interface IRp1210Client
    {
        /// <summary>
        /// Occurs when the client has disconnected.
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// Occurs when a message is received.
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Occurs when a message is transmitted.
        /// </summary>
        event EventHandler<MessageSentEventArgs> MessageSent;

        /// <summary>
        /// Gets or sets the baudrate for the communication.
        /// <remarks>If the <see cref="Device"/> is a <see cref="Implementations.BluetoothAPI"/> device, the value 
        /// will be used to set the Baud in the protocol string.</remarks>
        /// </summary>
        string Baud { get; set; }

        /// <summary>
        /// Gets or sets the channel to communicate on.
        /// <remarks>If the <see cref="Device"/> is a <see cref="Implementations.BluetoothAPI"/> device, the value 
        /// will be used to set the Channel in the protocol string.</remarks>
        /// </summary>
        string Channel { get; set; }

        /// <summary>
        /// Gets the ID of this RP1210 client instance.
        /// </summary>
        short ClientId { get; }

        /// <summary>
        /// Gets a value indicating whether the Vendor has an open connection to the <see cref="Device"/> on the
        /// specified <see cref="Protocol"/>.
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Gets or sets the device to communicate with.
        /// </summary>
        Device Device { get; set; }

        /// <summary>
        /// Gets or sets the discovery string to append to the protocol string in a RP1210_ClientConnect call. This
        /// value is obtained from the beacon data contained in a scan.
        /// </summary>
        string DiscoveryString { get; set; }

        /// <summary>
        /// Gets a value indicating whether echo is enabled.
        /// </summary>
        bool EchoEnabled { get; }

        /// <summary>
        /// Gets a collection of ISO-15765 filters.
        /// </summary>
        List<Iso15765Filter> Iso15765Filters { get; }

        /// <summary>
        /// Gets or sets the ISO 15765 Flow Control default.
        /// </summary>
        Iso15765FlowControl Iso15765FlowControl { get; set; }

        /// <summary>
        /// Gets or sets the protocol to communicate with.
        /// </summary>
        Dorvodor.Rp1210Api.Protocol Protocol { get; set; }

        /// <summary>
        /// Gets or sets the vendor that will provide implementation.
        /// </summary>
        /// <value>
        /// The <see cref="Vendor"/> that will provide implementation.
        /// </value>
        Dorvodor.Rp1210Api.Vendor Vendor { get; set; }

        /// <summary>
        /// Gets the number of RX errors.
        /// </summary>
        int ErrorsRx { get; }

        /// <summary>
        /// Gets the number of TX errors.
        /// </summary>
        int ErrorsTx { get; }


        /// <summary>
        /// Gets the number of Rx messages.
        /// </summary>
        int MessagesRx { get; }
        /// <summary>
        /// Gets the number of TX messages.
        /// </summary>
        int MessagesTx { get; }

        /// <summary>
        /// Clears all filters in the driver
        /// </summary>
        /// <returns>Zero if successful, otherwise a non-zero error code.</returns>
        short ClearAllFilters();

        /// <summary>
        /// Connects to the specified <see cref="Vendor"/>, <see cref="Device"/>, and <see cref="Protocol"/>.
        /// <remarks>
        /// Wrapper for RP1210_ClientConnect. This operation will set the the <see cref="ClientId"/>, 
        /// if the client connection was successful.
        /// </remarks>
        /// </summary>
        /// <param name="hwndClient">
        /// Provides an NT handle to a window for applications to receive 
        /// asynchronous event notification messages from the DLL. 
        /// </param>
        /// <param name="transmitBufferSize">
        /// The number of messages that may be queued to the DLL 
        /// waiting to be transmitted.
        /// </param>
        /// <param name="receiveBufferSize">
        /// The number of incoming messages that may be queued 
        /// before RP1210_ReadMessage must be called to empty 
        /// the buffer. 
        /// </param>
        /// <param name="isAppPacketizingIncomingMsgs">
        /// This parameter defines how incoming messages are packetized. 
        /// If set to 0x00, every incoming message will contain the maximum 
        /// number of complete packets (that may include two or more complete 
        /// packets). If set to 0x01, the RP1210 device driver will packetize 
        /// incoming messages in a single call to RP1210_ReadMessage. 
        /// The Application Packetizing Detection function provides a 
        /// method for the DLL to inform the application of the current 
        /// packetizing in use by the device driver. IsAppPacketizingIncomingMsgs 
        /// is not applicable for other protocols.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the <see cref="Vendor"/>, <see cref="Device"/>, or <see cref="Protocol"/> are null.
        /// </exception>
        /// <returns>
        /// ID associated with this connection if connected successfully. A value of -1 indicates failure.
        /// For details about the error codes, use the <see cref="RP1210_GetErrorMsg"/> method with lookuptable 
        /// parameter set to 1.
        /// </returns>
        short Connect(int hwndClient, int transmitBufferSize, int receiveBufferSize, short isAppPacketizingIncomingMsgs);

        /// <summary>
        /// Disconnects from the RP1210 interface on the
        /// specified <see cref="RP1210Api.IVendor"/>, <see cref="RP1210Api.Device"/>, and 
        /// <see cref="RP1210Api.Protocol"/>.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_ClientDisconnect. This operation will unset the <see cref="ClientId"/>, 
        /// when the client is successfully disconnected.
        /// </remarks>
        /// <returns>
        /// Zero if successful, otherwise a non-zero error code. 
        /// Use the <see cref="RP1210_GetErrorMsg"/> to get the message associated with an error code.
        /// </returns>
        short Disconnect();

        /// <summary>
        /// Gets an error message string based on the error code provided
        /// </summary>
        /// <param name="error">The error number returned by a method in the RP1210 dll</param>
        /// <param name="errorDescription">A byte that is filled with a 80 byte string containing the error message 
        /// for the error passed in. Do not expect this array to contain a null character at the end, since the 
        /// RP1210 spec says the array shall be filled with a 80 byte string.</param>
        /// <remarks>
        /// Wrapper for RP1210_GetErrorMsg.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the <see cref="Vendor"/> is null.
        /// </exception>
        /// <returns>Zero if word found or one if invalid code was passed.</returns>
        short GetErrorMsg(short error, byte[] errorDescription);

        /// <summary>
        /// Gets the firmware status from the RP1210 API.
        /// </summary>
        /// <returns></returns>
        Rp1210FirmwareStatus GetFirmwareStatus();

        /// <summary>
        /// Gets the formatted error message using GetErrorMsg.
        /// </summary>
        /// <remarks>
        /// Wrapper for GetErrorMsg, the result of which is formatted.
        /// </remarks>
        /// <param name="error">The error number returned by a method in the RP1210 dll</param>
        /// <returns>
        /// A string containing the error message for the error passed in.
        /// </returns>
        string GetFormattedErrorMessage(short error);

        /// <summary>
        /// Gets the IP address currently assigned to the device.
        /// </summary>
        /// <returns>The IP address</returns>
        string GetIpAddress();

        /// <summary>
        /// Change the operation of the RP1210 client.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_Ioctl
        /// </remarks>
        /// <param name="ioctlId">The ioctl identifier.</param>
        /// <param name="input">Input for the operation.</param>
        /// <param name="output">Output from the operation.</param>
        short Ioctl(int ioctlId, byte[] input, byte[] output);

        /// <summary>
        /// Reads the detailed version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        short ReadDetailedVersion(ref Rp1210DetailedVersion version);

        /// <summary>
        /// Reads a message for a RP1210 client.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_ReadMessage. 
        /// </remarks>
        /// <param name="buffer">
        /// Address where received messages are written. This address is 
        /// written to by the Vendor Provided DLL with up to multiple packets of data. 
        /// The first 4 bytes of each packet will be the timestamp representing the arrival 
        /// time of the packet at the RP1210 DLL.
        /// </param>
        /// <param name="bufferSize">
        /// Maximum number of bytes to be retrieved from the receive buffer.
        /// </param>
        /// <param name="blockOnRead">
        /// Controls whether to wait until a message appears in the receive 
        /// queue before returning to the application if the receive buffer is empty. 
        /// A value of 0 will cause this function to return immediately even if there is 
        /// no data in the receive buffer. A value of 1 will cause this function to block 
        /// waiting for # bytes in the buffer if the receive buffer is empty.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the <see cref="Vendor"/> is null.
        /// </exception>
        /// <returns>The actual number of data bytes read from the buffer.</returns>
        short ReadMessage(byte[] buffer, short bufferSize, short blockOnRead);

        /// <summary>
        /// Sends a command or calls an API function.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_SendCommand
        /// </remarks>
        /// <param name="commandNumber">
        /// Defines the specific RP1210 function. See the RP1210 API specification 
        /// for a list of defined command numbers.
        /// </param>
        /// <param name="command">The command.</param>
        /// <param name="messageSize">
        /// Size of the command data to be transmitted, or maximum number 
        /// of bytes to read from the command response buffer, depending on the command 
        /// numbered called.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the <see cref="Vendor"/> is null.
        /// </exception>
        /// <returns>
        /// Zero if successful, otherwise a non-zero error code. 
        /// </returns>
        short SendCommand(short commandNumber, byte[] command, short messageSize);

        /// <summary>
        /// Transmit a message on an open channel.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_SendMessage
        /// </remarks>
        /// <param name="message">
        /// Pointer to the message to be transmitted. Some protocols (NMEA 2000 for example) will 
        /// block the caller for up to 500ms until an ACK is received from the receiving device.
        /// </param>
        /// <param name="messageSize">Maximum number of bytes to be read from the message.</param>
        /// <param name="notifyOnTx">
        /// Indicates that the message will be echoed back when it is transmitted out on the vehicle bus. 
        /// (Default=no echo) - nonzero will echo the message back when it is transmitted 
        /// out on the vehicel bus. Echoed message will be copied into the receive 
        /// buffer to be read by RP1210_ReadMessage.
        /// </param>
        /// <param name="blockOnSend">
        /// Controls whether to wait until a space is available in the transmit 
        /// buffer before returning to the application if the transmit buffer is full. A value of 0 
        /// will cause this function to return immediately even if there is no space 
        /// in the transmit buffer for this message. A value of 1 will cause this 
        /// function to block waiting for space in the transmit buffer. Some 
        /// protocols (e.g. NMEA 2000) will return an error if blocking is enabled.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Thrown when the <see cref="Vendor"/> is null.
        /// </exception>
        /// <returns>0 if successful, otherwise a non-zero error code.</returns>
        short SendMessage(byte[] message, short messageSize, short notifyOnTx, short blockOnSend);

        /// <summary>
        /// Sets the IP address of the device.
        /// </summary>
        /// <param name="ipAddress">The IP address</param>
        /// <returns>Zero if successful, otherwise a non-zero</returns>
        short SetIpAddress(string ipAddress);

        /// <summary>
        /// Scans for devices and returns a list of device beacon information.
        /// </summary>
        /// <param name="scanInterval">
        /// The interval, in seconds, for the scan.
        /// </param>
        /// <returns>
        /// A list of device beacons.
        /// </returns>
        List<DeviceBeacon> ScanDevices(int scanInterval);
    }
}
