// Stand-in for com.google.android.gms.analytics.HitBuilders (build the parameter maps of hits).
using System.Collections.Generic;

namespace Android.Gms.Analytics
{
    public static class HitBuilders
    {
        public abstract class HitBuilder : Java.Lang.Object
        {
            protected readonly Dictionary<string, string> Values = new Dictionary<string, string>();
            public IDictionary<string, string> Build() => new Dictionary<string, string>(Values);
        }

        public class ScreenViewBuilder : HitBuilder
        {
            public ScreenViewBuilder() { Values["&t"] = "screenview"; }
        }

        public class EventBuilder : HitBuilder
        {
            public EventBuilder() { Values["&t"] = "event"; }
            /// <summary>
            /// Only category, action and label can be set on an event in this stub; the Analytics
            /// EventBuilder also has setValue and other setters.
            /// </summary>
            public EventBuilder SetCategory(string category) { Values["&ec"] = category; return this; }
            public EventBuilder SetAction(string action) { Values["&ea"] = action; return this; }
            public EventBuilder SetLabel(string label) { Values["&el"] = label; return this; }
        }

        public class ExceptionBuilder : HitBuilder
        {
            public ExceptionBuilder() { Values["&t"] = "exception"; }
            public ExceptionBuilder SetDescription(string description) { Values["&exd"] = description; return this; }
            public ExceptionBuilder SetFatal(bool fatal) { Values["&exf"] = fatal ? "1" : "0"; return this; }
        }
    }
}
