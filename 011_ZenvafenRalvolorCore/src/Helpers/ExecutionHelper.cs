/*
 * Runs an action after offset milliseconds; being async void, it gives callers nothing to await
 * and no way to catch its exceptions.
 */
using System;
using System.Threading.Tasks;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    public static class ExecutionHelper
    {
        public static async void ExecuteWithOffset(Action action, int offset)
        {
            await Task.Delay(offset);
            action();
        }
    }
}
