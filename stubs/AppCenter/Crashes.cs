// Stand-in for Microsoft.AppCenter.Crashes.Crashes: handled errors are recorded (nothing is sent).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            // Each error is recorded even before AppCenter.Start, unlike App Center, which ignores
            // handled errors until Crashes has been started.
            AppCenterCalls.Record($"TrackError: {exception?.GetType().Name}: {exception?.Message}{details}");
        }
    }
}
