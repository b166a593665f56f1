// Stand-in for Firebase.Analytics.FirebaseAnalytics: keeps the screens and events logged (nothing is sent).
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        public string UserId { get; private set; }
        public readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public void SetUserId(string id) => UserId = id;
        public void SetUserProperty(string name, string value) { lock (UserProperties) UserProperties[name] = value; }
        public static class Event { public const string ViewItem = "view_item"; }

        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public string CurrentScreen { get; private set; }
        public readonly List<KeyValuePair<string, Bundle>> Events = new List<KeyValuePair<string, Bundle>>();

        /// <summary>
        /// Only the name is kept; the activity and class override are ignored, unlike Firebase,
        /// which records the screen class too.
        /// </summary>
        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride) { CurrentScreen = screenName; }
        public void LogEvent(string name, Bundle parameters) { lock (Events) Events.Add(new KeyValuePair<string, Bundle>(name, parameters)); }

        public static class Param
        {
            public const string ItemCategory = "item_category";
        }
    }
}
