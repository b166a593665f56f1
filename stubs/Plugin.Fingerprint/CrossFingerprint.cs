// Stand-in for Plugin.Fingerprint.CrossFingerprint: the device's sensor; a test may set Current to a sensor of its own.
// The Android activity resolver is kept (as Func<object>, so no Android assembly is needed); no prompt is shown here.
using System;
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

        public static Func<object> CurrentActivityResolver { get; private set; }

        public static void SetCurrentActivityResolver(Func<object> resolver)
        {
            CurrentActivityResolver = resolver;
        }
    }
}
