// Stand-in for com.google.android.gms.location.LocationSettingsRequest.
using System.Collections.Generic;

namespace Android.Gms.Location
{
    public class LocationSettingsRequest : Java.Lang.Object
    {
        public IList<LocationRequest> Requests { get; } = new List<LocationRequest>();
        public class Builder : Java.Lang.Object
        {
            readonly LocationSettingsRequest request = new LocationSettingsRequest();
            public Builder AddLocationRequest(LocationRequest r) { request.Requests.Add(r); return this; }
            public LocationSettingsRequest Build() => request;
        }
    }
}
