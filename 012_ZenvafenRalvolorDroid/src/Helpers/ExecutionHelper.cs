/*
 * Holds app-wide activity and asset references that other code assigns, plus a helper that runs an
 * action after a delay.
 */
using Android.App;
using Android.Content.Res;
using System.Threading.Tasks;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class ExecutionHelper
    {
        public static Activity CurrentActivity { get; set; }

        public static AssetManager Assets { get; set; }

        /// <summary>
        /// The caller gets no task back and carries on at once. The action runs after offset
        /// milliseconds on the captured synchronization context.
        /// </summary>
        public static async void ExecuteWithOffset(System.Action action, int offset)
        {
            await Task.Delay(offset);

            action();
        }
    }
}
