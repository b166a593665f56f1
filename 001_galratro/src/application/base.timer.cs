/*
 * Calls a callback on the thread pool after dueTime ms, then again every period ms, until Dispose
 * cancels the token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace galratro.application {
  sealed class Timer : CancellationTokenSource, IDisposable {
    public Timer(TimerCallback callback, object state, int dueTime, int period) {
      // If the token is cancelled during the first delay, OnlyOnRanToCompletion skips the loop
      // entirely.
      Task.Delay(dueTime, Token)
          .ContinueWith(async (t, s) => {
              var tuple = (Tuple<TimerCallback, object>)s;

              while (true) {
                if (IsCancellationRequested) break;
                // The callback is not awaited, so a slow callback can overlap the next run.
                Task.Run(() => tuple.Item1(tuple.Item2));
                await Task.Delay(period);
              }
            },
            Tuple.Create(callback, state), CancellationToken.None,
            TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
    }

    public void Dispose() {
      Cancel();
    }
  }
}
