namespace Dorvodor.Xvds
{
    /// <summary>
    /// An XVDS engine status code. It converts to and from the short that the engine calls
    /// return, so a result can be compared with it directly.
    /// </summary>
    public struct XvdsError
    {
        public static readonly XvdsError xvdsSuccess = new XvdsError(0);

        /// <summary>
        /// The engine did not accept the module-information message.
        /// </summary>
        public static readonly XvdsError MessageNotFormatted = new XvdsError(12);

        private readonly short code;

        public XvdsError(short code)
        {
            this.code = code;
        }

        public static implicit operator short(XvdsError error)
        {
            return error.code;
        }

        public static explicit operator XvdsError(short code)
        {
            return new XvdsError(code);
        }

        public override string ToString()
        {
            return code.ToString();
        }
    }
}
