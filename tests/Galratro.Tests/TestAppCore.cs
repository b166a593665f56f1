using System;
using System.Collections.Generic;
using System.IO;
using galratro.application;

namespace Galratro.Tests
{
    /// <summary>
    /// Test-only AppCore, standing where 005's ApplicationCore would: platform values of its own, a Bluetooth radio that finds nothing, no
    /// step meter (none found), its documents in a folder of its own. A second core on the same folder is a restart.
    /// </summary>
    public class TestAppCore : AppCore
    {
        [ThreadStatic] private static string _nextFolder;
        private static readonly Dictionary<string, string> _storedTokens = new Dictionary<string, string>();

        // Field initializers run before AppCore's constructor, which reads DocumentFolder.
        private readonly string _folder = _nextFolder ?? NewFolder();

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "galratro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static TestAppCore Create(string folder = null)
        {
            TestServer.Start();
            _nextFolder = folder;
            try { return new TestAppCore(); }
            finally { _nextFolder = null; }
        }

        public string Folder { get { return _folder; } }

        protected override string Version { get { return "1.0"; } }
        protected override string Build { get { return "1"; } }
        protected override string DocumentFolder { get { return _folder; } }
        protected override string TempFolder { get { return _folder; } }
        protected override string Language { get { return "zh-tw"; } }
        protected override string Platform { get { return PLATFORM_ANDROID; } }
        protected override string DeviceId { get { return "test-device"; } }
        protected override string DeviceToken { get { return "test-push-key"; } }

        protected override string Token
        {
            get { lock (_storedTokens) { return _storedTokens.TryGetValue(_folder, out var t) ? t : ""; } }
            set { lock (_storedTokens) { _storedTokens[_folder] = value; } }
        }

        public override DateTime CMPDateTime { get; set; }
        public override int CMPSerialsNumber { get { return 1; } }
        public override void EnableBluetooth() { }
        protected override string CaculateCMPToken(string token) { return "cmp-" + token; }
        protected override IDeviceHelper newSoftwareStepMeterHelper() { return null; }
        protected override IDeviceHelper newBTDeviceHelper() { return new NoBluetoothDevices(); }
        public override void initStep() { }
    }
}
