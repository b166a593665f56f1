/*
 * Declares the native calls of one RP1210 vendor driver, each passing caller-allocated byte arrays
 * for the driver to fill or read. ClientConnect's short result is the client id that the
 * client-scoped calls then take, and ClientDisconnect releases it. Implementation names the driver
 * in use and can be changed through SetImplementation.
 */
namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// The native calls of one RP1210 vendor driver.
    /// </summary>
    public interface IRp1210Api
    {
        string Implementation { get; }

        short ClientConnect(int client, short deviceId, string protocol, int transmitBufferSize, int receiveBufferSize, short isAppPacketizingIncomingMsgs);

        short ClientDisconnect(short clientId);

        /// <summary>
        /// messageSize is passed apart from the array and gives how many bytes of clientMessage are
        /// sent.
        /// </summary>
        short SendMessage(short clientId, byte[] clientMessage, short messageSize, short notifyStatusOnTx, short blockOnSend);

        short ReadMessage(short clientId, byte[] buffer, short bufferSize, short blockOnRead);

        short SendCommand(short commandNumber, short clientId, byte[] clientCommand, short messageSize);

        /// <summary>
        /// No sizes are passed here, so each array must be large enough for what the driver writes.
        /// </summary>
        void ReadVersion(byte[] dllMajor, byte[] dllMinor, byte[] apiMajor, byte[] apiMinor);

        short GetErrorMsg(short errorCode, byte[] description);

        short GetHardwareStatus(short clientId, byte[] clientInfo, short infoSize, short blockOnRequest);

        short ReadDetailedVersion(short clientId, byte[] apiVersion, byte[] dllVersion, byte[] firmwareVersion);

        /// <summary>
        /// Input and output travel as raw byte arrays with no separate lengths.
        /// </summary>
        short Ioctl(short clientId, int ioctlId, byte[] input, byte[] output);

        bool SetBluetoothAddress(string macAddress);

        void SetImplementation(string implementation);
    }
}
