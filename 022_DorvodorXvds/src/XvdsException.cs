/*
 * Exception carrying an xVDS result code, with a built-in message for known codes when the caller
 * gives none.
 */
using System;

namespace Dorvodor.Xvds
{
	public class XvdsException : Exception
	{
        private int xvdsResult;

		/// <summary>
		/// The message comes from GetErrorMessage, and the code stays available through XvdsError.
		/// </summary>
		public XvdsException(int error)
            : this(error, GetErrorMessage(error))
		{
            this.xvdsResult = error;
		}

		public XvdsException(int error, string message)
			: base(message)
		{
            this.xvdsResult = error;
		}

        public int XvdsError
        {
            get
            {
                return this.xvdsResult;
            }
        }

        #region Error messages

        /// <summary>
        /// Codes without their own text are shown in lowercase hex. For example, 255 gives "Unknown
        /// error (0xff)" and -1 gives "Unknown error (0xffffffff)".
        /// </summary>
        private static string GetErrorMessage(int error)
        {
            switch (error)
            {
                case 1:
                    return "General failure in xVDS";

                case 25:
                    return "Invalid parameter";

                case 43:
                    return "xVDS is not initialized";

                default:
                    return "Unknown error (0x" + Convert.ToString(error, 16) + ")";
            }
        }

        #endregion
	}
}
