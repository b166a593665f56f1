// Stand-in for com.google.android.gms.location.LocationServices.
namespace Android.Gms.Location
{
    /// <summary>
    /// The activity is ignored.
    /// </summary>
    public static class LocationServices
    {
        public static SettingsClient GetSettingsClient(Android.App.Activity activity) => new SettingsClient();
    }
}
