/*
 * Collects running tasks, lists them as an array, and exposes WhenEmpty as an awaitable Task.
 */
using System.Threading.Tasks;

namespace Express
{
    public interface IRunningTasksCache
    {
        void AddTask(RunningTask task);

        RunningTask[] RunningTasks { get; }

        Task WhenEmpty();
    }
}
