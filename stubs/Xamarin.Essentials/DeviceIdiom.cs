// Stand-in for Xamarin.Essentials.DeviceIdiom.
namespace Xamarin.Essentials
{
    public readonly struct DeviceIdiom
    {
        private readonly string _deviceIdiom;

        private DeviceIdiom(string deviceIdiom)
        {
            _deviceIdiom = deviceIdiom;
        }

        /// <summary>
        /// Only Phone exists here, unlike the library, which also has Tablet, Desktop, TV, Watch
        /// and Unknown.
        /// </summary>
        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => _deviceIdiom ?? string.Empty;
    }
}
