/*
 * Wraps Firebase Analytics screen and event tracking behind a lazily created shared instance.
 * GetInstance caches the first FAService in a static field. Its constructor stores the
 * FirebaseAnalytics client in another static field, and both tracking methods use that client.
 */
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using galratro.application;
using galratro.domain;

namespace galratro.droid.Helpers
{
    public class FAService
    {
        static FirebaseAnalytics FAInstance;
        AppCore core;
        static FAService thisRef;

        public FAService()
        {
            core = ApplicationCore.instance;
            Initialize();
        }

        public static FAService GetInstance()
        {
            // The public constructor can still build more instances, and each one reassigns the
            // static FAInstance.
            FAService instance = thisRef ?? new FAService();
            thisRef = instance;
            return instance;
        }

        void Initialize()
        {
            FAInstance = FirebaseAnalytics.GetInstance(Android.App.Application.Context);
        }

        /// <param name="pageNameToTrack">eg: "Page/MainPage/Main"</param>
        public void TrackAppPage(Activity acitivity, string pageNameToTrack, string className)
        {
            FAInstance.SetCurrentScreen(acitivity, pageNameToTrack, className);

        }
        /// <param name="FAEventCategory">eg: Error/Network</param>
        /// <param name="EventToTrack">eg: NetworkFailed</param>
        public void TrackAppEvent(string FAEventCategory, string EventToTrack)
        {
            Bundle bundle = new Bundle();
            bundle.PutString(FirebaseAnalytics.Param.ItemCategory, FAEventCategory);
            bundle.PutString("action", EventToTrack);
            bundle.PutString("label", "AppEvent");

            // Every event is logged under the single name "AppEvent", so the category and action
            // in the bundle are what tell events apart.
            FAInstance.LogEvent("AppEvent", bundle);
        }
   
    }
}
