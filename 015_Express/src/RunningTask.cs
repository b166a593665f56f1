/*
 * Pairs a Task with an optional request key, which is null when the one-argument constructor is
 * used.
 */
using System.Threading.Tasks;

namespace Express
{
    public class RunningTask
    {
        public Task Task { get; private set; }
        public string RequestKey { get; private set; }

        public RunningTask(Task task)
        {
            Task = task;
        }
        public RunningTask(Task task, string requestId) : this(task)
        {
            RequestKey = requestId;
        }
    }
}
