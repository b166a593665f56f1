/*
 * Callback holders for background operations: Success receives the result and Fail receives the
 * exception. The generic form types the result; the plain form passes Object.
 */
using System;

namespace galratro.application
{
    public class AppResultHandler
    {
        public SuccessDelegate Success;
        public FailDelegate Fail;

        public delegate void SuccessDelegate(Object result);
        public delegate void FailDelegate(Exception ex);
    }

    public class AppResultHandler<T>
    {
        public SuccessDelegate Success;
        public FailDelegate Fail;

        public delegate void SuccessDelegate(T result);
        public delegate void FailDelegate(Exception ex);
    }
}
