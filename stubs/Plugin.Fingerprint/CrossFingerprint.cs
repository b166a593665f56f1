// Stand-in for Plugin.Fingerprint.CrossFingerprint: the device's sensor; a test may set Current to a sensor of its own.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        private static IFingerprint _current;

        public static IFingerprint Current
        {
            get => _current ??= new FingerprintImplementation();
            set => _current = value;
        }
    }
}
