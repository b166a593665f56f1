// Stand-in for Microsoft.AppCenter.Analytics.Analytics: events are recorded (nothing is sent).
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            // Each event is recorded even before AppCenter.Start, unlike App Center, which ignores
            // events until Analytics has been started.
            AppCenterCalls.Record($"TrackEvent: {name}{details}");
        }
    }
}
