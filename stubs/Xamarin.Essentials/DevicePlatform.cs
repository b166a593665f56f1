// Stand-in for Xamarin.Essentials.DevicePlatform.
namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform
    {
        private readonly string _devicePlatform;

        private DevicePlatform(string devicePlatform)
        {
            _devicePlatform = devicePlatform;
        }

        /// <summary>
        /// Only Android exists here, unlike the library, which also has iOS, UWP and others.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => _devicePlatform ?? string.Empty;
    }
}
