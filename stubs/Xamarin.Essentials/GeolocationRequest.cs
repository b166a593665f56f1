// Stand-in for Xamarin.Essentials.GeolocationRequest.
using System;

namespace Xamarin.Essentials
{
    public class GeolocationRequest
    {
        /// <summary>
        /// This stub has only the accuracy-and-timeout constructor, while Xamarin.Essentials also
        /// offers a parameterless one and one taking only the accuracy.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }
}
