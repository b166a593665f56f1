using System;
using System.Threading.Tasks;
using galratro.application;
using galratro.droid;
using Newtonsoft.Json.Linq;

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
        /// A member on the server (password secret123): registered and activated, and unless purpose is null with the
        /// purpose and target disease the profile wizard gives.
        /// </summary>
        public static (string Account, string Hid) Member(string purpose = "0")
        {
            var account = NewAccount();
            var store = TestServer.Store;
            var t = (string)store.Api("registry", new JObject { ["account"] = account, ["password"] = "secret123", ["nickname"] = "Tester" })["data"]["t"];
            store.Api("validateAccount", new JObject { ["t"] = t, ["active_key"] = store.ActiveKeyOf(account) });
            if (purpose != null)
                store.Api("setProfile", new JObject { ["t"] = t, ["purpose"] = purpose, ["targetdisease"] = "1", ["gender"] = "1", ["height"] = "172" });
            return (account, store.HidOf(account));
        }

        /// <summary>
        /// The member (by hid) follows another member: a family relation, first in the member's list.
        /// </summary>
        public static void Follow(string hid, string followedHid)
        {
            TestServer.Store.Add("relations." + hid, "{ \"hid\": \"" + followedHid + "\", \"relation\": \"1\", \"sort\": \"1\" }");
        }

        /// <summary>
        /// The app started on a fresh device and its core (005's ApplicationCore) signed in as a new member (of that purpose).
        /// </summary>
        public static AppCore SignedIn(string purpose = "0")
        {
            var m = Member(purpose);
            DroidHost.Start();
            Call(h => ApplicationCore.instance.login(m.Account, "secret123", h));
            return ApplicationCore.instance;
        }
    }
}
