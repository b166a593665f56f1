// Stand-in for MvvmCross.Base.IMvxMainThreadDispatcher (MvvmCross 6.x): runs an action on the UI thread.
using System;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);

        bool IsOnMainThread { get; }
    }
}
