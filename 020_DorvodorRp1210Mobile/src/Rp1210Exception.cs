namespace Dorvodor.Rp1210.Mobile
{
    using System;
    using Dorvodor.Rp1210Api;

    /// <summary>
    /// Represents an exception that occurs while communicating with a device.
    /// </summary>
    public class Rp1210Exception : Exception
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new instance of the <see cref="Rp1210Exception"/> class.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        public Rp1210Exception(short errorCode)
            : this(errorCode, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rp1210Exception"/> class.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        public Rp1210Exception(short errorCode, string message)
            : base(message)
        {
            // The code is kept as a raw short; Rp1210ErrorCode just casts it, so values that are
            // not defined in the enum come through as plain numbers.
            this.ErrorCode = errorCode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the error code.
        /// </summary>
        public short ErrorCode { get; private set; }

        /// <summary>
        /// Gets the RP1210 error code.
        /// </summary>
        public RP1210ErrorCodes Rp1210ErrorCode
        {
            get
            {
                // Casting never fails, even for a code that has no named value in
                // RP1210ErrorCodes.
                return (RP1210ErrorCodes)this.ErrorCode;
            }
        }

        #endregion
    }
}
