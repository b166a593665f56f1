// Stand-in for MvvmCross.Base.MvxMainThreadDispatchingObject (MvvmCross 6.x): InvokeOnMainThread through the
// registered dispatcher, inline when none is registered.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public abstract class MvxMainThreadDispatchingObject
    {
        protected IMvxMainThreadDispatcher Dispatcher
            => Mvx.IoCProvider.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher) ? dispatcher : InlineDispatcher.Instance;

        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            Dispatcher.RequestMainThreadAction(action, maskExceptions);
        }

        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            Dispatcher.RequestMainThreadAction(action, maskExceptions);
            // Returns at once, maybe before a posted action runs; MvvmCross returns the async
            // dispatcher's task.
            return Task.CompletedTask;
        }

        private sealed class InlineDispatcher : MvxMainThreadAsyncDispatcher
        {
            public static readonly InlineDispatcher Instance = new InlineDispatcher();
        }
    }
}
