// Stand-in for MvvmCross.Base.MvxMainThreadAsyncDispatcher (MvvmCross 6.x). The hosts here run UI-thread calls
// inline (there is no separate UI loop), so an action runs at once on the calling thread.
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public abstract class MvxMainThreadAsyncDispatcher : IMvxMainThreadDispatcher, IMvxMainThreadAsyncDispatcher
    {
        /// <summary>
        /// This is always true here, and RequestMainThreadAction runs the action on the caller's
        /// thread. In MvvmCross both members are abstract, and each platform checks and posts to
        /// its UI thread.
        /// </summary>
        public virtual bool IsOnMainThread => true;

        public virtual bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            ExceptionMaskedAction(action, maskExceptions);
            return true;
        }

        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            RequestMainThreadAction(action, maskExceptions);
            return Task.CompletedTask;
        }

        public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            try
            {
                await action().ConfigureAwait(false);
            }
            catch (Exception exception) when (maskExceptions)
            {
                Trace.WriteLine("Exception masked " + exception);
            }
        }

        protected static void ExceptionMaskedAction(Action action, bool maskExceptions)
        {
            try
            {
                action();
            }
            catch (Exception exception) when (maskExceptions)
            {
                Trace.WriteLine("Exception masked " + exception);
            }
        }
    }
}
