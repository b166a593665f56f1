/*
 * Describes the device using Build values read once per instance, plus the current UI culture
 * name. The user agent combines the SDK level, release, manufacturer and model.
 */
using System.Globalization;
using Android.OS;
using Express.Services.Support;

namespace Express.Droid.Services.Support
{
    public class UserAgentService : IUserAgentService
    {
        private readonly string _manufacturer = Build.Manufacturer;
        private readonly string _model = Build.Model;
        private readonly int _version = (int) Build.VERSION.SdkInt;
        private readonly string _versionRelease = Build.VERSION.Release;

        public string GetLanguageValue()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        public string GetDeviceValue()
        {
            // Joins manufacturer and model with one space.
            return _manufacturer + " " + _model;
        }

        public string GetSystemValue()
        {
            return $"SDK {_version} {_versionRelease}";
        }

        public string GetUserAgent()
        {
            // For example, SDK level 30 with release "11", manufacturer M and model X gives
            // ExpressMobile/Android-30.11/M-X.
            return $"ExpressMobile/{"Android"}-{$"{_version}.{_versionRelease}"}/{_manufacturer}-{_model}";
        }
    }
}
