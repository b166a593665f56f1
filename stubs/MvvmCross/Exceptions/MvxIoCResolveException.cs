// Stand-in for MvvmCross.Exceptions.MvxIoCResolveException (MvvmCross 6.x): a type could not be resolved.
using System;

namespace MvvmCross.Exceptions
{
    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string messageFormat, params object[] messageFormatArguments)
            : base(messageFormat, messageFormatArguments)
        {
        }

        public MvxIoCResolveException(Exception innerException, string messageFormat, params object[] formatArguments)
            : base(innerException, messageFormat, formatArguments)
        {
        }
    }
}
