// Stand-in for MvvmCross.Logging.IMvxLogProvider (MvvmCross 6.x): hands out named logs.
using System;

namespace MvvmCross.Logging
{
    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(Type type);

        IMvxLog GetLogFor(string name);
    }
}
