// Host side of the App Center stand-in (no such type in App Center): the calls the app made, in order, as text,
// e.g. "Start: <secret>", "TrackEvent: <name>", "TrackError: <exception type>: <message>".
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenterCalls
    {
        private static readonly List<string> Calls = new List<string>();

        public static IReadOnlyList<string> All
        {
            get
            {
                lock (Calls)
                {
                    return Calls.ToArray();
                }
            }
        }

        internal static void Record(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }
    }
}
