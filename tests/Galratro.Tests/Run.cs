using System;
using System.Threading.Tasks;
using galratro.application;

namespace Galratro.Tests
{
    /// <summary>
    /// Waits for a core call that answers through an AppResultHandler.
    /// </summary>
    public static class Run
    {
        public static object Call(Action<AppResultHandler> call)
        {
            var done = new TaskCompletionSource<object>();
            call(new AppResultHandler { Success = r => done.TrySetResult(r), Fail = e => done.TrySetException(e) });
            if (!done.Task.Wait(TimeSpan.FromSeconds(20)))
                throw new TimeoutException();
            return done.Task.Result;
        }

        public static Exception Failure(Action<AppResultHandler> call)
        {
            try
            {
                Call(call);
            }
            catch (AggregateException e)
            {
                return e.InnerException;
            }
            return null;
        }

        private static int _account = new Random().Next(10000000, 90000000);

        public static string NewAccount()
        {
            return "09" + System.Threading.Interlocked.Increment(ref _account).ToString("D8");
        }

        /// <summary>
        /// Registers, activates and gives the profile a purpose and target disease, as the first screens do.
        /// </summary>
        public static TestAppCore SignedIn(string account = null, string password = "secret123")
        {
            account = account ?? NewAccount();
            var core = TestAppCore.Create();
            Call(h => core.registry(account, password, "Tester", null, h));
            Call(h => core.validateAccount(TestServer.Store.ActiveKeyOf(account), h));
            Call(h => core.setProfile(new System.Collections.Generic.Dictionary<string, object> { { "purpose", "0" }, { "targetdisease", "1" }, { "gender", "1" }, { "height", "172" } }, h));
            return core;
        }
    }
}
