/*
 * Gives the RP1210 host a file system confined to one new temporary folder per instance.
 * GetApiPath, GetIniPath and GetDebugIniPath all point at that folder, and the other members pass
 * straight through to System.IO. Tests Write the INI files they need before they build the host,
 * and Dispose deletes the folder together with its contents.
 */
using System;
using System.IO;
using Dorvodor.Rp1210Api;

namespace Dorvodor.Tests
{
    /// <summary>
    /// The RP1210 INI folder of a test: a fresh temp folder, with the files the test writes.
    /// </summary>
    internal sealed class Rp1210Folder : IRp1210FileSupport, IDisposable
    {
        /// <summary>
        /// A vendor with two devices and three protocols. ISO15765 lists only device 1, so USB Link
        /// carries three protocols and Bluetooth Link two. MultiJ1939Channels=2 gives USB Link two
        /// J1939 channels.
        /// </summary>
        public const string VendorIni = @"[VendorInformation]
Name=Test Adapter Inc.
RP1210=C
Version=2.1
AutoDetectCapable=Yes
NumberOfRTSCTSSessions=2
Devices=1,2
Protocols=1,2,3
TimeStampWeight=1000

[DeviceInformation1]
DeviceDescription=USB Link
MultiJ1939Channels=2

[DeviceInformation2]
DeviceDescription=Bluetooth Link

[ProtocolInformation1]
ProtocolDescription=SAE J1939 Protocol
ProtocolString=J1939
ProtocolSpeed=250,500,Auto
Devices=1,2

[ProtocolInformation2]
ProtocolDescription=SAE J1708/J1587 Protocol
ProtocolString=J1708
ProtocolSpeed=9600
Devices=1,2

[ProtocolInformation3]
ProtocolDescription=ISO15765 Vehicle Protocol
ProtocolString=ISO15765
Devices=1
";

        /// <summary>
        /// The "N" format is 32 hex digits without hyphens, so every instance gets its own folder,
        /// and tests running side by side never read each other's files.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "rp1210-" + Guid.NewGuid().ToString("N"));

        public Rp1210Folder()
        {
            Directory.CreateDirectory(path);
        }

        public void Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(path, name), text);
        }

        public string Combine(params string[] paths) => Path.Combine(paths);

        public bool FileExists(string file) => File.Exists(file);

        public string GetApiPath() => path;

        public string GetDebugIniPath() => path;

        public string GetIniPath() => path;

        public Stream OpenRead(string file) => File.OpenRead(file);

        public void Dispose()
        {
            // Deleting recursively removes the folder and every file written into it.
            Directory.Delete(path, true);
        }
    }
}
