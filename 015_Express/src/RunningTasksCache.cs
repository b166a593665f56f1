/*
 * Keeps a lock-guarded list of running tasks. Each task removes itself through a continuation once
 * it finishes. RunningTasks hands out array copies, and WhenEmpty waits in rounds until the list
 * drains.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Express
{
    public class RunningTasksCache : IRunningTasksCache
    {
        private readonly IList<RunningTask> _runningTasks = new List<RunningTask>();

        public void AddTask(RunningTask task)
        {
            lock (this)
            {
                _runningTasks.Add(task);
                // The continuation runs however the task ends, whether it completes, faults or is
                // cancelled, and takes the same lock before removing the entry. This keeps the
                // list limited to unfinished work.
                task.Task.ContinueWith(t =>
                {
                    lock (this)
                    {
                        return _runningTasks.Remove(task);
                    }
                });
            }
        }

        public RunningTask[] RunningTasks
        {
            get
            {
                lock (this)
                {
                    // Returns a copy, so callers can enumerate it while tasks are being added or
                    // removed.
                    return _runningTasks.ToArray();
                }
            }
        }

        public async Task WhenEmpty()
        {
            // Each round waits for a snapshot of the tasks. Tasks added meanwhile are caught by
            // the next round, and faults are swallowed so that one failed task does not end the
            // wait.
            while (_runningTasks.Count > 0)
            {
                try
                {
                    await Task.WhenAll(RunningTasks.Select(t => t.Task));
                }
                catch
                {
                    // Ignore
                }
            }
        }
    }
}
