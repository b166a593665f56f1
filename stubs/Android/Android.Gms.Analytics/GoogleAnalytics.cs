// Stand-in for com.google.android.gms.analytics.GoogleAnalytics: trackers keep their hits locally (nothing is sent).
using Android.Content;

namespace Android.Gms.Analytics
{
    public class GoogleAnalytics : Java.Lang.Object
    {
        public int LocalDispatchPeriod { get; private set; }
        public void SetLocalDispatchPeriod(int seconds) { LocalDispatchPeriod = seconds; }
        /// <summary>
        /// Each call gives a new instance here, unlike the library, which returns one shared
        /// instance.
        /// </summary>
        public static GoogleAnalytics GetInstance(Context context) => new GoogleAnalytics();
        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
        public void DispatchLocalHits() { }
    }
}
