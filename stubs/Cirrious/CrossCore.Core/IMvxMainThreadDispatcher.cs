// Stand-in for MvvmCross v3 Cirrious.CrossCore.Core.IMvxMainThreadDispatcher: runs an action on the UI thread (registered by the platform setup).
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }
}
