/*
 * Wraps one shared Google Analytics tracker for screen views, events and exceptions. GetInstance
 * creates the wrapper once and reuses it. The analytics and tracker objects are static, so every
 * constructor call rebuilds them with the app core's tracking id. Each Track method sends its hit
 * and then dispatches at once.
 */
using Android.App;
using Android.Gms.Analytics;

using galratro.application;

namespace galratro.droid
{
    public class GAService
    {
        AppCore core;
        static GoogleAnalytics GAInstance;
        static Tracker GATracker;

        static GAService thisRef;

        public GAService ()
        {
            core = ApplicationCore.instance;

            Initialize ();
        }

        public static GAService GetInstance ()
        {
            var instance = thisRef ?? new GAService ();
            thisRef = instance;
            return instance;
        }

        void Initialize ()
        {
            GAInstance = GoogleAnalytics.GetInstance (Android.App.Application.Context);
            // A period of 0 turns off timed dispatch, which is why every Track method calls
            // DispatchLocalHits itself.
            GAInstance.SetLocalDispatchPeriod (0);

            GATracker = GAInstance.NewTracker (core.GATrackingId);
            
            // Have tracked a handled exception
            GATracker.EnableExceptionReporting (true);

            // Enable Advertising Features.
            GATracker.EnableAdvertisingIdCollection (true);

            // Enable Auto Activity Tracking
            GATracker.EnableAutoActivityTracking (false);
        }

        //跟隨Actiivty使用AppView記錄螢幕獲取次數
        public void TrackAppPage (string PageNameToTrack)
        {
            // Screen views are recorded only through this method, because Initialize turns off
            // automatic activity tracking.
            GATracker.SetScreenName (PageNameToTrack);
            GATracker.Send (new HitBuilders.ScreenViewBuilder ().Build ());
            GAInstance.DispatchLocalHits ();
        }

        public void TrackAppEvent (string GAEventCategory, string EventToTrack)
        {
            var eventBuilder = new HitBuilders.EventBuilder ();

            eventBuilder.SetCategory (GAEventCategory);
            eventBuilder.SetAction (EventToTrack);
            // Every event carries the same fixed label, so only the category and the action tell
            // events apart.
            eventBuilder.SetLabel ("AppEvent");

            GATracker.Send (eventBuilder.Build ());
            GAInstance.DispatchLocalHits ();
        }

        public void TrackAppException (string ExceptionMessageToTrack, bool isFatalException)
        {
            var exceptionBuilder = new HitBuilders.ExceptionBuilder ();

            exceptionBuilder.SetDescription (ExceptionMessageToTrack);
            exceptionBuilder.SetFatal (isFatalException);

            GATracker.Send (exceptionBuilder.Build ());
            GAInstance.DispatchLocalHits ();
        }
    }
}
