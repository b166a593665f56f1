// Stand-in for Xamarin.Facebook.ProfileTracker: tracks from creation until StopTracking.
using System.Collections.Generic;

namespace Xamarin.Facebook
{
    public abstract class ProfileTracker : Java.Lang.Object
    {
        static readonly List<ProfileTracker> tracking = new List<ProfileTracker>();

        protected ProfileTracker() { StartTracking(); }

        public void StartTracking() { lock (tracking) if (!tracking.Contains(this)) tracking.Add(this); }
        public void StopTracking() { lock (tracking) tracking.Remove(this); }

        protected abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);

        internal static void Notify(Profile oldProfile, Profile currentProfile)
        {
            List<ProfileTracker> list;
            lock (tracking) list = new List<ProfileTracker>(tracking);
            // Trackers are called synchronously on the notifying thread, not through a broadcast
            // on the main thread as in the SDK.
            foreach (var t in list) t.OnCurrentProfileChanged(oldProfile, currentProfile);
        }
    }
}
