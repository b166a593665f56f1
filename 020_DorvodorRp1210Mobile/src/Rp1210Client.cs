namespace Dorvodor.Rp1210.Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Dorvodor.Rp1210Api;

    /// <summary>
    /// Represents the RP1210 client used to communicate with vehicle networks.
    /// </summary>
    /// <remarks>
    /// Several operations provided by this class are wrappers for existing <see cref="RP1210Api.IVendor"/>
    /// methods. Those operations will set many of the <see cref="Rp1210Client"/> properties appropriately for
    /// use after the operations complete.
    /// </remarks>
    public class Rp1210Client : IRp1210Client
    {
        #region Constants

        /// <summary>
        /// The RP1210 value of an invalid client ID returned by RP1210_ClientConnect
        /// </summary>
        private const int InvalidClientId = -1;

        /// <summary>
        /// The maximum length of an IP address consumed by RP1210_Ioctl
        /// </summary>
        private const int Rp1210IpAddressMaxLength = 50;

        /// <summary>
        /// The maximum length of a WiFi scan entry
        /// </summary>
        private const int Rp1210WifiScanMaxEntryLength = 256;

        /// <summary>
        /// The maximum length of a device scan entry
        /// </summary>
        private const int Rp1210DeviceScanMaxEntryLength = 256;

        /// <summary>
        /// Value to specify an IPv4 address.
        /// </summary>
        private const int Rp1210IpV4 = 0x1;

        /// <summary>
        /// Value to specify an IPv6 address.
        /// </summary>
        private const int Rp1210IpV6 = 0x2;

        /// <summary>
        /// The RP1210 value to get the device's IP address
        /// </summary>
        private const int Rp1210IoctlGetIpAddress = 0x00020000;

        /// <summary>
        /// The RP1210 value to set the device's IP address
        /// </summary>
        private const int Rp1210IoctlSetIpAddress = 0x00020001;

        /// <summary>
        /// The RP1210 value to scan for wifi-enabled devices.
        /// </summary>
        private const int Rp1210IoctlScanWifi = 0x00020002;

        /// <summary>
        /// The RP1210 value to scan for Bluetooth connections.
        /// </summary>
        private const int Rp1210IoctlScanDevices = 0x00020003;

        /// <summary>
        /// The RP1210 value to retreive the Firmware status.
        /// </summary>
        private const int Rp1210IoctlFirmwareStatus = 0x00020004;

        /// <summary>
        /// The length of the IP address in the beacon data.
        /// </summary>
        private const int BeaconIpAddressLength = 50;

        /// <summary>
        /// The length of the serial number in the beacon data.
        /// </summary>
        private const int BeaconSerialNumberLength = 10;

        /// <summary>
        /// The length of the name in the beacon data.
        /// </summary>
        private const int BeaconNameLength = 64;

        #endregion

        #region Nested Types

        /// <summary>
        /// Represents the Rp1210 wifi scan data structure.
        /// </summary>
        private struct Rp1210WifiScan
        {
            /// <summary>
            /// The wifi scan interval value
            /// </summary>
            public int ScanIntervalSec;

            /// <summary>
            /// The maximum number of entries to return from the scan.
            /// </summary>
            public int MaxEntries;
        }

        /// <summary>
        /// Represents the Rp1210 wifi scan results
        /// </summary>
        private struct Rp1210WifiScanResult
        {
            /// <summary>
            /// The number of entries in the list
            /// </summary>
            public int NumEntries;

            /// <summary>
            /// The list of entries
            /// </summary>
            public byte[] Entries;
        }

        /// <summary>
        /// Represents the Rp1210 device scan data structure.
        /// </summary>
        private struct Rp1210DeviceScan
        {
            /// <summary>
            /// The device scan interval value
            /// </summary>
            public int ScanIntervalSec;

            /// <summary>
            /// The maximum number of entries to return from the scan.
            /// </summary>
            public int MaxEntries;
        }

        /// <summary>
        /// Represents the Rp10210 device scan results
        /// </summary>
        private struct Rp1210DeviceScanResult
        {
            /// <summary>
            /// The number of entries in the list
            /// </summary>
            public int NumEntries;

            /// <summary>
            /// The list of entries
            /// </summary>
            public byte[] Entries;
        }

        /// <summary>
        /// Represents the Rp1210 IP address data structure.
        /// </summary>
        private struct Rp1210IpAddress
        {
            /// <summary>
            /// The type of IP address.
            /// </summary>
            public byte IpType;

            /// <summary>
            /// The IP address (XXX.XXX.XXX.XXX)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Rp1210IpAddressMaxLength)]
            public byte[] IpAddress;
        }

        #endregion // Nested Types

        #region Fields

        /// <summary>
        /// The collection of ISO 15765 Filters
        /// </summary>
        private List<Iso15765Filter> iso15765Filters;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Occurs when the client has disconnected.
        /// </summary>
        public event EventHandler Disconnected;

        /// <summary>
        /// Occurs when a message is received.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Occurs when a message is transmitted.
        /// </summary>
        public event EventHandler<MessageSentEventArgs> MessageSent;

        #endregion // Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Rp1210Client"/> class.
        /// </summary>
        public Rp1210Client()
        {
            // Starting at -1 makes Connected false until a connect call returns a valid ID.
            this.ClientId = InvalidClientId;
            this.iso15765Filters = new List<Iso15765Filter>();
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the vendor that will provide implementation.
        /// </summary>
        /// <value>
        /// The <see cref="Vendor"/> that will provide implementation.
        /// </value>
        public Vendor Vendor { get; set; }

        /// <summary>
        /// Gets or sets the device to communicate with.
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Gets or sets the protocol to communicate with.
        /// </summary>
        public Protocol Protocol { get; set; }

        /// <summary>
        /// Gets or sets the baudrate for the communication.
        /// <remarks>If the <see cref="Device"/> is a <see cref="Implementations.BluetoothAPI"/> device, the value 
        /// will be used to set the Baud in the protocol string.</remarks>
        /// </summary>
        public string Baud { get; set; }

        /// <summary>
        /// Gets or sets the channel to communicate on.
        /// <remarks>If the <see cref="Device"/> is a <see cref="Implementations.BluetoothAPI"/> device, the value 
        /// will be used to set the Channel in the protocol string.</remarks>
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Gets the ID of this RP1210 client instance.
        /// </summary>
        public short ClientId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Vendor has an open connection to the <see cref="Device"/> on the
        /// specified <see cref="Protocol"/>.
        /// </summary>
        public bool Connected
        {
            get
            {
                // Only IDs from 0 to 127 count as a live connection; -1 and any other out-of-range
                // return value both read as not connected.
                return this.ClientId >= 0 && this.ClientId < 128;
            }
        }

        /// <summary>
        /// Gets or sets the discovery string to append to the protocol string in a RP1210_ClientConnect call. This
        /// value is obtained from the beacon data contained in a scan.
        /// </summary>
        public string DiscoveryString { get; set; }

        /// <summary>
        /// Gets a value indicating whether echo is enabled.
        /// </summary>
        public bool EchoEnabled { get; private set; }

        /// <summary>
        /// Gets a collection of ISO-15765 filters.
        /// </summary>
        public List<Iso15765Filter> Iso15765Filters
        {
            get
            {
                return this.iso15765Filters;
            }
        }

        /// <summary>
        /// Gets or sets the ISO 15765 Flow Control default.
        /// </summary>
        public Iso15765FlowControl Iso15765FlowControl { get; set; }

        #region Statistics

        /// <summary>
        /// Gets the number of RX errors.
        /// </summary>
        public int ErrorsRx { get; private set; }

        /// <summary>
        /// Gets the number of TX errors.
        /// </summary>
        public int ErrorsTx { get; private set; }
        
        /// <summary>
        /// Gets the number of Rx messages.
        /// </summary>
        public int MessagesRx { get; private set; }

        /// <summary>
        /// Gets the number of TX messages.
        /// </summary>
        public int MessagesTx { get; private set; }

        #endregion // Stats

        #endregion // Properties

        #region Public Methods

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
        public short Connect(int hwndClient, int transmitBufferSize, int receiveBufferSize, short isAppPacketizingIncomingMsgs)
        {
            // Validate required values
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            if (this.Device == null)
            {
                throw new InvalidOperationException("Must provide a Device");
            }

            if (this.Protocol == null)
            {
                throw new InvalidOperationException("Must provide a Protocol");
            }

            // Checked after the null checks so that a second Connect cannot overwrite the live
            // ClientId, which would leave that connection without a handle to close it.
            if (this.Connected)
            {
                throw new InvalidOperationException("Client already connected");
            }

            // Initialize instance variables
            this.Initialize();

            // Get the protocol string
            string connectionProtocol = this.GetProtocolString();

            // When the protocol string already has parameters after a colon, the discovery string
            // is added with a comma; otherwise it opens the parameter list with a colon.
            if (!string.IsNullOrEmpty(this.DiscoveryString))
            {
                // Append the discovery string when provided
                if (connectionProtocol.Contains(":"))
                {
                    connectionProtocol = string.Format(
                        "{0},DiscoveryString={1}",
                        connectionProtocol,
                        this.DiscoveryString);
                }
                else
                {
                    connectionProtocol = string.Format(
                        "{0}:DiscoveryString={1}",
                        connectionProtocol,
                        this.DiscoveryString);
                }
            }

            // Make connection
            this.ClientId = this.Vendor.RP1210_ClientConnect(
                hwndClient,
                (short)this.Device.DeviceID,
                connectionProtocol,
                transmitBufferSize,
                receiveBufferSize,
                isAppPacketizingIncomingMsgs);
            // On failure the vendor result is stored as is, so Connected becomes false and the
            // caller gets the same failing value.
            return this.ClientId;
        }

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
        public short Disconnect()
        {
            // There is no Vendor null check here, unlike the other wrappers, so a null Vendor
            // throws NullReferenceException.
            short returnCode = this.Vendor.RP1210_ClientDisconnect(this.ClientId);
            // State is reset and Disconnected is raised only on success; after a failed disconnect
            // the ClientId and counters stay as they were.
            if (returnCode == 0)
            {
                this.Initialize();

                if (this.Disconnected != null)
                {
                    this.Disconnected(this, EventArgs.Empty);
                }
            }

            return returnCode;
        }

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
        public short GetErrorMsg(short error, byte[] errorDescription)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            return this.Vendor.RP1210_GetErrorMsg(error, errorDescription);
        }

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
        public short ReadMessage(byte[] buffer, short bufferSize, short blockOnRead)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            // A return of zero means no data was read; in that case no counter changes and no
            // event is raised.
            short returnCode = this.Vendor.RP1210_ReadMessage(this.ClientId, buffer, bufferSize, blockOnRead);
            if (returnCode != 0)
            {
                // Positive values are byte counts and add one message; negative values are error
                // codes and add one error.
                if (returnCode > 0)
                {
                    this.MessagesRx++;
                }
                else if (returnCode < 0)
                {
                    this.ErrorsRx++;
                }

                if (this.MessageReceived != null)
                {
                    // Handlers get the same buffer that was passed in, not a copy trimmed to the
                    // bytes read.
                    this.MessageReceived(this, new MessageReceivedEventArgs(buffer, returnCode));
                }
            }

            return returnCode;
        }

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
        public short SendCommand(short commandNumber, byte[] command, short messageSize)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            short returnCode = this.Vendor.RP1210_SendCommand(commandNumber, this.ClientId, command, messageSize);
            if (returnCode == 0)
            {
                //// RP1210C_SET_ECHO_TRANSMITTED_MESSAGES
                const short EchoTransmittedMessages = 16;

                // Only a successful echo command with a first byte of exactly 0 or 1 changes
                // EchoEnabled; any other first byte leaves it as it was.
                if (commandNumber == EchoTransmittedMessages)
                {
                    if (command != null)
                    {
                        // An empty but non-null command array throws IndexOutOfRangeException
                        // here.
                        if (command[0] == 0x01) // From spec
                        {
                            this.EchoEnabled = true;
                            return returnCode;
                        }
                        else if (command[0] == 0x00)
                        {
                            this.EchoEnabled = false;
                        }
                    }
                }
            }

            return returnCode;
        }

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
        public short SendMessage(byte[] message, short messageSize, short notifyOnTx, short blockOnSend)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            short returnCode = this.Vendor.RP1210_SendMessage(this.ClientId, message, messageSize, notifyOnTx, blockOnSend);
            if (returnCode == 0)
            {
                // Every non-zero return counts as a transmit error, and MessageSent is raised in
                // both cases.
                this.MessagesTx++;
            }
            else
            {
                this.ErrorsTx++;
            }

            if (this.MessageSent != null)
            {
                this.MessageSent(this, new MessageSentEventArgs(message, returnCode));
            }

            return returnCode;
        }

        /// <summary>
        /// Change the operation of the RP1210 client.
        /// </summary>
        /// <remarks>
        /// Wrapper for RP1210_Ioctl
        /// </remarks>
        /// <param name="ioctlId">The ioctl identifier.</param>
        /// <param name="input">Input for the operation.</param>
        /// <param name="output">Output from the operation.</param>
        public short Ioctl(int ioctlId, byte[] input, byte[] output)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            return this.Vendor.RP1210_Ioctl(this.ClientId, ioctlId, input, output);
        }

        /// <summary>
        /// Clears all filters in the driver
        /// </summary>
        /// <returns>Zero if successful, otherwise a non-zero error code.</returns>
        public short ClearAllFilters()
        {
            // Command 17 is sent with an empty payload; the local ISO-15765 filter list is cleared
            // only if the driver accepts it, so the two stay in step.
            short returnCode = this.SendCommand(17, new byte[] { }, 0);
            if (returnCode == 0)
            {
                this.ClearFilterCollections();
            }

            return returnCode;
        }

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
        public string GetFormattedErrorMessage(short error)
        {
            // 81 bytes leaves room for a terminating zero after the 80 byte message, so the text
            // can be cut at the first zero even when the driver writes no terminator.
            byte[] errorDetails = new byte[81];
            short returnCode = this.GetErrorMsg(error, errorDetails);

            string errorMessage = null;
            if (returnCode == 0)
            {
                // Keeps only the bytes before the first zero byte; if there is none, all 81 bytes
                // are decoded.
                var trimmedErrorDetails = errorDetails.TakeWhile(o => o != '\0').ToArray();
                errorMessage = Encoding.UTF8.GetString(trimmedErrorDetails, 0, trimmedErrorDetails.Length);
            }
            else
            {
                errorMessage = "Unrecognized error code: " + error.ToString();
            }

            return errorMessage;
        }

        #region WIFI Operations

        /// <summary>
        /// Gets the IP address currently assigned to the device.
        /// </summary>
        /// <returns>The IP address</returns>
        public string GetIpAddress()
        {
            string ipAddress = null;

            // The request is sent as an IPv4 address; the same buffer serves as input and output
            // for the ioctl.
            Rp1210IpAddress ipStruct = new Rp1210IpAddress();
            ipStruct.IpType = Rp1210Client.Rp1210IpV4;
            ipStruct.IpAddress = new byte[Rp1210Client.Rp1210IpAddressMaxLength];

            // The size is 1 byte for the type plus 50 address bytes, plus any padding the
            // marshaller adds. It must match the unmanaged layout the driver expects.
            int rp1210IpStructSize = Marshal.SizeOf(ipStruct);
            IntPtr ipStructPointer = Marshal.AllocHGlobal(rp1210IpStructSize);

            byte[] inputOutput = new byte[rp1210IpStructSize];
            Marshal.StructureToPtr(ipStruct, ipStructPointer, false);
            Marshal.Copy(ipStructPointer, inputOutput, 0, rp1210IpStructSize);

            if (this.Ioctl(Rp1210Client.Rp1210IoctlGetIpAddress, inputOutput, inputOutput) == 0)
            {
                // The type byte comes first in the buffer, so it is skipped and the address is
                // read from the bytes after it.
                var trimmedIpAddress = inputOutput.Skip(1).TakeWhile(o => o != '\0').ToArray();
                ipAddress = Encoding.UTF8.GetString(trimmedIpAddress, 0, trimmedIpAddress.Length);
            }

            // The unmanaged block is freed only after the call. If Ioctl throws before this line,
            // for example because Vendor is null, the block is never freed.
            Marshal.FreeHGlobal(ipStructPointer);

            return ipAddress;
        }

        /// <summary>
        /// Sets the IP address of the device.
        /// </summary>
        /// <param name="ipAddress">The IP address</param>
        /// <returns>Zero if successful, otherwise a non-zero</returns>
        public short SetIpAddress(string ipAddress)
        {
            Rp1210IpAddress ipStruct = new Rp1210IpAddress();
            ipStruct.IpType = Rp1210Client.Rp1210IpV4;
            ipStruct.IpAddress = new byte[Rp1210Client.Rp1210IpAddressMaxLength];
            byte[] ipAddressBytes = Encoding.UTF8.GetBytes(ipAddress);
            // At most 49 bytes are copied, which always leaves a zero terminator in the 50 byte
            // field. Longer addresses are cut off without any error.
            Array.Copy(ipAddressBytes, ipStruct.IpAddress, Math.Min(ipAddressBytes.Length, Rp1210Client.Rp1210IpAddressMaxLength - 1));

            int rp1210IpStructSize = Marshal.SizeOf(ipStruct);
            IntPtr ipStructPointer = Marshal.AllocHGlobal(rp1210IpStructSize);

            Marshal.StructureToPtr(ipStruct, ipStructPointer, false);

            byte[] inputOutput = new byte[rp1210IpStructSize];
            Marshal.Copy(ipStructPointer, inputOutput, 0, rp1210IpStructSize);

            short retVal = this.Ioctl(Rp1210Client.Rp1210IoctlSetIpAddress, inputOutput, inputOutput);

            Marshal.FreeHGlobal(ipStructPointer);

            return retVal;
        }
        #endregion // WIFI Operations

        #region Device Operations

        /// <summary>
        /// Scans for devices and returns a list of device beacon information.
        /// </summary>
        /// <param name="scanInterval">
        /// The interval, in seconds, for the scan.
        /// </param>
        /// <returns>
        /// A list of device beacons.
        /// </returns>
        public List<DeviceBeacon> ScanDevices(int scanInterval)
        {
            List<DeviceBeacon> beaconInfo = new List<DeviceBeacon>();

            // Set up the input values
            Rp1210DeviceScan scanStruct = new Rp1210DeviceScan();
            // MaxEntries is set to the serial-number length constant (10). Together with the 4
            // byte count this matches the 2564 byte result buffer: 4 + 10 * 256.
            scanStruct.MaxEntries = Rp1210Client.BeaconSerialNumberLength;
            scanStruct.ScanIntervalSec = scanInterval;

            int rp1210ScanStructSize = Marshal.SizeOf(scanStruct);
            IntPtr ipScanStructPointer = Marshal.AllocHGlobal(rp1210ScanStructSize);

            Marshal.StructureToPtr(scanStruct, ipScanStructPointer, false);

            byte[] input = new byte[rp1210ScanStructSize];
            Marshal.Copy(ipScanStructPointer, input, 0, rp1210ScanStructSize);

            // Copy the data in, and run the scan
            byte[] data = new byte[2564]; // maximum size for device scan result
            // The ioctl return code is ignored; if the call fails, the count is read from the
            // zero-filled buffer and an empty list is returned.
            this.Ioctl(Rp1210Client.Rp1210IoctlScanDevices, input, data);

            // Get the results from the output
            int numEntries = BitConverter.ToInt32(data, 0);
            if (numEntries > 0)
            {
                byte[] deviceData = new byte[Rp1210DeviceScanMaxEntryLength];
                // The count comes from the driver and is not limited to MaxEntries. A value above
                // 10 would read past the 2564 byte buffer and throw ArgumentException.
                for (int i = 0; i < numEntries; i++)
                {
                    // Entries follow a 4 byte count and are each 256 bytes long. For example,
                    // entry 2 starts at byte 4 + 2 * 256 = 516.
                    var firstByte = 4 + (i * Rp1210DeviceScanMaxEntryLength);
                    Array.Copy(data, firstByte, deviceData, 0, deviceData.Length);
                    // GetDeviceBeacon returns null for a malformed entry, so the list can contain
                    // null items.
                    DeviceBeacon beacon = GetDeviceBeacon(deviceData);
                    beaconInfo.Add(beacon);
                }
            }

            Marshal.FreeHGlobal(ipScanStructPointer);

            return beaconInfo;
        }

        /// <summary>
        /// Gets the firmware status from the RP1210 API.
        /// </summary>
        /// <returns></returns>
        public Rp1210FirmwareStatus GetFirmwareStatus()
        {
            var firmwareStatus = new Rp1210FirmwareStatus();

            int firmwareStructSize = Marshal.SizeOf(firmwareStatus);
            IntPtr firmwarePointer = Marshal.AllocHGlobal(firmwareStructSize);

            Marshal.StructureToPtr(firmwareStatus, firmwarePointer, false);

            byte[] output = new byte[firmwareStructSize];
            Marshal.Copy(firmwarePointer, output, 0, firmwareStructSize);

            // A null input and a zeroed output buffer are passed. The Status field therefore
            // starts at Query (0) before the driver fills it in.
            this.Ioctl(Rp1210Client.Rp1210IoctlFirmwareStatus, null, output);

            // The bytes returned by the driver are copied back into unmanaged memory so that
            // PtrToStructure can rebuild the struct from them.
            Marshal.Copy(output, 0, firmwarePointer, firmwareStructSize);

            var returnStatus = (Rp1210FirmwareStatus)Marshal.PtrToStructure(firmwarePointer, typeof(Rp1210FirmwareStatus));

            Marshal.FreeHGlobal(firmwarePointer);

            return returnStatus;
        }

        #endregion

        /// <summary>
        /// Reads the detailed version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public short ReadDetailedVersion(ref Rp1210DetailedVersion version)
        {
            if (this.Vendor == null)
            {
                throw new InvalidOperationException("Must provide a Vendor");
            }

            // Each version field is 17 bytes; zero padding is stripped from the end after
            // decoding.
            var api = new byte[17];
            var dll = new byte[17];
            var firmware = new byte[17];

            var retVal = this.Vendor.RP1210_ReadDetailedVersion(this.ClientId, api, dll, firmware);

            // The version object is changed only on success. A null version throws
            // NullReferenceException once the call has succeeded.
            if (retVal == 0)
            {
                version.ApiVersion = Encoding.UTF8.GetString(api, 0, api.Length).TrimEnd((char)0);
                version.DllVersion = Encoding.UTF8.GetString(dll, 0, dll.Length).TrimEnd((char)0);
                version.FirmwareVersion = Encoding.UTF8.GetString(firmware, 0, firmware.Length).TrimEnd((char)0);
            }

            return retVal;
        }
        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // This runs both before a connect and after a successful disconnect, so counters, echo
            // state and local filters never carry over from one session to the next.
            this.ClientId = InvalidClientId;
            this.ClearFilterCollections();

            // Initialize the properties
            this.EchoEnabled = false;
            this.ErrorsRx = 0;
            this.ErrorsTx = 0;
            this.MessagesRx = 0;
            this.MessagesTx = 0;
        }

        /// <summary>
        /// Clears the filter collections.
        /// </summary>
        private void ClearFilterCollections()
        {
            //// Clear the filter collections
            this.iso15765Filters.Clear();
        }

        /// <summary>
        /// Gets the device beacon.
        /// </summary>
        /// <param name="beaconData">The beacon data.</param>
        /// <returns></returns>
        private DeviceBeacon GetDeviceBeacon(byte[] beaconData)
        {
            string data = Encoding.UTF8.GetString(beaconData, 0, beaconData.Length);

            // discard unused bytes when splitting
            int endIndex = data.IndexOf('\0');
            if (endIndex != -1)
            {
                data = data.Substring(0, endIndex);
            }
            // An entry must have exactly three comma-separated fields: ID, status and discovery
            // string. Any other count gives null.
            string[] parts = data.Split(',');
            if (parts.Length != 3)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws FormatException or OverflowException when the status field
                // is not a number from 0 to 255.
                return new DeviceBeacon(parts[0], Convert.ToByte(parts[1]), parts[2]);
            }
        }

        /// <summary>
        /// Builds the protocol string based on the current device, protocol, channel and baud 
        /// values
        /// </summary>
        /// <returns></returns>
        private string GetProtocolString()
        {
            string connectionProtocol = this.Protocol.ProtocolString;
            // With the Comm implementation the protocol string is used unchanged; Baud and Channel
            // apply only to the other implementations.
            if (this.Vendor.RP1210 != Implementations.Comm)
            {
                // J1939 gets no Baud parameter, so a Channel appended below opens the parameter
                // list with a colon when the string has none.
                if (this.Protocol.ProtocolType == Protocols.SAE_J1939)
                {
                    connectionProtocol = string.Format("{0}", this.Protocol.ProtocolString);
                }
                else
                {
                    // An empty Baud or the value "Default" both become Baud=Auto.
                    if (!string.IsNullOrEmpty(this.Baud) && this.Baud != "Default")
                    {
                        connectionProtocol = string.Format(
                            "{0}:Baud={1}", this.Protocol.ProtocolString, this.Baud);
                    }
                    else
                    {
                        connectionProtocol = string.Format(
                            "{0}:Baud=Auto", this.Protocol.ProtocolString);
                    }
                }

                if (!string.IsNullOrEmpty(this.Channel) && this.Channel != "Default")
                {
                    connectionProtocol = string.Format(
                        connectionProtocol.Contains(":") ? "{0},Channel={1}" : "{0}:Channel={1}",
                        connectionProtocol,
                        this.Channel);
                }
            }

            return connectionProtocol;
        }

        #endregion // Private Methods
    }
}
