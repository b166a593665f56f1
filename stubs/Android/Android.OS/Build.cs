// Stand-in for android.os.Build: a fixed description of the stand-in host (API level 29).
namespace Android.OS
{
    public static class Build
    {
        public static readonly string Manufacturer = "AndroidHost";
        public static readonly string Model = "stand-in";
        public static readonly string Brand = "AndroidHost";
        public static readonly string Device = "stand-in";
        public static readonly string Product = "stand-in";
        public static readonly string Serial = "unknown";
        public static readonly string Id = "stand-in";

        public static class VERSION
        {
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Q;
            public static readonly string Release = "10";
            public static readonly string Sdk = "29";
        }
    }

    public enum BuildVersionCodes
    {
        Base = 1, Donut = 4, Eclair = 5, Froyo = 8, Gingerbread = 9, Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13,
        IceCreamSandwich = 14, IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18,
        Kitkat = 19, KitkatWatch = 20, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27,
        /// <summary>
        /// Unlike the Xamarin enum, no member stands for API level 32.
        /// </summary>
        P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
    }
}
