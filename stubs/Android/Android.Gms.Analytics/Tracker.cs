// Stand-in for com.google.android.gms.analytics.Tracker: keeps the hits sent through it.
using System.Collections.Generic;

namespace Android.Gms.Analytics
{
    /// <summary>
    /// Hits stay in Hits and Enable calls do nothing; the real tracker dispatches them.
    /// </summary>
    public class Tracker : Java.Lang.Object
    {
        public Tracker(string trackingId) { TrackingId = trackingId; }
        public string TrackingId { get; }
        public string ScreenName { get; private set; }
        public readonly List<IDictionary<string, string>> Hits = new List<IDictionary<string, string>>();

        public void EnableExceptionReporting(bool enable) { }
        public void EnableAdvertisingIdCollection(bool enable) { }
        public void EnableAutoActivityTracking(bool enable) { }
        public void SetScreenName(string screenName) { ScreenName = screenName; }
        public void Send(IDictionary<string, string> hit)
        {
            var h = new Dictionary<string, string>(hit);
            if (ScreenName != null) h["&cd"] = ScreenName;
            Hits.Add(h);
        }
    }
}
