// Stand-in for com.instabug.library.logging.InstabugNetworkLog: network calls the app logs are kept (Entries).
using System.Collections.Generic;

namespace Com.Instabug.Library.Logging
{
    public class InstabugNetworkLog : Java.Lang.Object
    {
        public static readonly List<string> Entries = new List<string>();
        public void Log(string url, string method, string request, string response, int responseCode)
        {
            lock (Entries) Entries.Add(method + " " + url + " -> " + responseCode);
        }
    }
}
