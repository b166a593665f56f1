namespace Dorvodor.Xvds
{
    /// <summary>
    /// Status codes the XVDS engine returns from its calls and vehicle-application commands.
    /// </summary>
    public enum XvdsResult : short
    {
        OK = 0,

        Success = OK,

        ErrorBufferSize = 10,

        ApplicationNotSupported = 11,
    }
}
