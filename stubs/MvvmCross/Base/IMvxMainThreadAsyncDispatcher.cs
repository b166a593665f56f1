// Stand-in for MvvmCross.Base.IMvxMainThreadAsyncDispatcher (MvvmCross 6.x): awaitable UI-thread calls.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);

        Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
    }
}
