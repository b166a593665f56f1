/*
 * Creates data contexts and remembers them through weak references, so it can cancel all running
 * operations at once, as logout does, without keeping finished contexts alive. Each new context
 * first prunes references whose targets have been collected, then is added. A messenger message
 * type that carries the manager is also defined here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Core.Services.Data.Impl;
using System.Threading;
using System;
using Express.Interfaces;
using Express.Services.Dialog.Parameters;
using Serilog;

namespace Express.Services.Data.Impl
{
    public class DataContextManager : IDataContextManager
    {
        private IRunningTasksCache _runningTasksCache;
        private ILogger _logger;
        private IAccountService _accountService;

        /// <summary>
        /// Weak references let contexts be garbage-collected once callers drop them; dead entries
        /// are removed only on the next CreateDataContext.
        /// </summary>
        private IList<WeakReference> _dataContextList = new List<WeakReference>();

        public DataContextManager(ILogger logger, IRunningTasksCache runningTasksCache, IAccountService accountService)
        {
            _logger = logger;
            _runningTasksCache = runningTasksCache;
            _accountService = accountService;
        }

        /// <summary>
        /// Awaits each live context's cancellation in turn, in list order.
        /// </summary>
        public async Task CancelAll()
        {
            foreach (var contextReference in _dataContextList)
            {
                if (contextReference.IsAlive)
                {
                    await (contextReference.Target as DataContext)?.CancelRunningOperationsAsync();
                }
            }
        }

        public IDataContext CreateDataContext(CancellationTokenSource cancellationTokenSource = null) {
            _logger.Debug("Creating data context");

            // When the caller supplies no token source, a fresh one is created for the context.
            var dataContext = new DataContext(_runningTasksCache, _logger, cancellationTokenSource ?? new CancellationTokenSource());

            ClearDisposedContexts();

            _dataContextList.Add(new WeakReference(dataContext));

            return dataContext;
        }

        private void ClearDisposedContexts()
        {
            _dataContextList = _dataContextList.Where(contextReference => contextReference.IsAlive).ToList();
        }
    }

    public class DataContextCancelMessage : MvvmCross.Plugin.Messenger.MvxMessage
    {
        public DataContextManager Manager { get; }
        
        public DataContextCancelMessage(DataContextManager sender) : base(sender)
        {
            Manager = sender;
        }
    }
}
