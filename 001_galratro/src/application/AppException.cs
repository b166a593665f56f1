/*
 * Defines the exceptions for failed remote requests. The fetch methods catch AppException and fall
 * back to local data. The two generic subclasses wrap a server response and expose its fields, so
 * catch blocks can read the server's error details.
 */
using galratro.domain;
using System;

namespace galratro.application
{
    public class AppException : Exception
    {
        public AppException(): base() { }
        public AppException(String message) : base(message) { }
    }

    /// <summary>
    /// Each property reads the wrapped response at access time, so a null response throws
    /// NullReferenceException when the property is read, not in the constructor.
    /// </summary>
    public class RemoteAccessException<T> : AppException
    {
        private Response<T> response;

        public RemoteAccessException(Response<T> response)
        {
            this.response = response;
        }

        /// <summary>
        /// Message returns the server's detail text in place of the base exception message, and
        /// Detail returns the same text.
        /// </summary>
        public override String Message
        {
            get
            {
                return response.detail;
            }
        }

        public String Detail
        {
            get
            {
                return response.detail;
            }
        }

        public String ErrorCode
        {
            get
            {
                return response.err_code;
            }
        }

        public String ExceptionDescription
        {
            get
            {
                return response.exception;
            }
        }

        public Response<T> OringinalResponse
        {
            get
            {
                return response;
            }
        }
    }

    /// <summary>
    /// Here Message, Detail and ExceptionDescription all return response.message.
    /// </summary>
    public class RemoteCMPAccessException<T> : AppException
    {
        private CMPResponse<T> response;

        public RemoteCMPAccessException(CMPResponse<T> response)
        {
            this.response = response;
        }

        public override String Message
        {
            get
            {
                return response.message;
            }
        }

        public String Detail
        {
            get
            {
                return response.message;
            }
        }

        public String ErrorCode
        {
            get
            {
                // status is turned into a string, so ErrorCode always yields text whatever type
                // status has.
                return response.status.ToString();
            }
        }

        public String ExceptionDescription
        {
            get
            {
                return response.message;
            }
        }

        public CMPResponse<T> OringinalResponse
        {
            get
            {
                return response;
            }
        }
    }
}
