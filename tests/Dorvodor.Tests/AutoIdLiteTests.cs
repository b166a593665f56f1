using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dorvodor.AutoId.Lite;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using Xunit;

namespace Dorvodor.Tests
{
    public class AutoIdLiteTests
    {
        private const string EngineVin = "1M8GDM9AXKP042788";

        /// <summary>
        /// A truck whose J1939 engine (0) and transmission (3) answer the address claim, whose
        /// engine answers the VIN and component-id requests, and whose J1587 engine (MID 128) and
        /// ABS (MID 136) talk on the J1708 link and answer the VIN request.
        /// </summary>
        private static SimulatedRp1210Api Truck(string engineMake, bool j1939Vin)
        {
            return new SimulatedRp1210Api
            {
                Traffic = protocol => protocol.StartsWith("J1708")
                    ? new[] { J1587Frame(128, 0x54, 0x01), J1587Frame(136, 0x54, 0x02) }
                    : new byte[0][],
                Responder = (protocol, message) =>
                {
                    var frames = new List<byte[]>();
                    if (protocol.StartsWith("J1708"))
                    {
                        // 08 AC <mid> ED: request PID 237 (VIN) from a MID, or from all with 0.
                        if (message[1] == 0xAC && message[3] == 0xED && (message[2] == 0 || message[2] == 128))
                        {
                            frames.Add(J1587Frame(128, 0xED, new[] { (byte)EngineVin.Length }.Concat(Encoding.ASCII.GetBytes(EngineVin)).ToArray()));
                        }
                    }
                    else if (message[1] == 0xEA)
                    {
                        var pgn = message[6] | message[7] << 8 | message[8] << 16;
                        var destination = message[5];
                        if (pgn == 60928)
                        {
                            frames.Add(J1939Frame(60928, 0, new byte[8]));
                            frames.Add(J1939Frame(60928, 3, new byte[8]));
                        }
                        else if (pgn == 65260 && j1939Vin && (destination == 0xFF || destination == 0))
                        {
                            frames.Add(J1939Frame(65260, 0, Encoding.ASCII.GetBytes(EngineVin + "*")));
                        }
                        else if (pgn == 65259 && (destination == 0xFF || destination == 0))
                        {
                            frames.Add(J1939Frame(65259, 0, Encoding.ASCII.GetBytes(engineMake + "*X15*79123456*")));
                        }
                    }

                    return frames;
                }
            };
        }

        /// <summary>RP1210 J1939 receive frame: time stamp, PGN (LSB first), priority, source, destination, data.</summary>
        private static byte[] J1939Frame(int pgn, byte source, byte[] data)
        {
            return new byte[] { 0, 0, 0, 1, (byte)pgn, (byte)(pgn >> 8), (byte)(pgn >> 16), 6, source, 0xF9 }.Concat(data).ToArray();
        }

        /// <summary>RP1210 J1708 receive frame: time stamp, MID, PID, data.</summary>
        private static byte[] J1587Frame(byte mid, byte pid, params byte[] data)
        {
            return new byte[] { 0, 0, 0, 1, mid, pid }.Concat(data).ToArray();
        }

        private static AutoIdLite Connect(Rp1210Folder folder, SimulatedRp1210Api truck, AutoIdScanMode scanMode = AutoIdScanMode.J1587AndJ1939)
        {
            folder.Write("rp121032.ini", "[RP1210Support]\r\nAPIImplementations=TESTLINK\r\n");
            folder.Write("testlink.ini", Rp1210Folder.VendorIni);
            var vendor = new Rp1210Api.Rp1210(truck, folder).Vendors[0];

            var autoId = new AutoIdLite { Vendor = vendor, Device = vendor.SupportedDevices[0], DiscoveryString = "127.0.0.1", ScanMode = scanMode };
            autoId.Connect();
            return autoId;
        }

        /// <summary>The engine's VIN comes from the J1939 link, or from the J1587 link when the J1939 engine has none.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ScansBothLinksAndPicksTheEngineVin(bool j1939Vin)
        {
            var truck = Truck("PACCR", j1939Vin);
            using (var folder = new Rp1210Folder())
            {
                var autoId = Connect(folder, truck);

                var items = autoId.Scan(AutoIdScanMode.J1587AndJ1939);

                Assert.Equal(new[] { "J1939:DiscoveryString=127.0.0.1", "J1708:Baud=Auto,DiscoveryString=127.0.0.1" }, truck.ConnectedProtocols.OrderByDescending(p => p));
                Assert.Equal(EngineVin, autoId.Vin);
                Assert.True(autoId.VinIsValid);

                // The J1939 engine (0) stands for the engine, so the J1587 engine (MID 128) is dropped.
                Assert.Equal(new[] { "J1939:0", "J1939:3", "J1708:136" }, items.Select(i => i.Protocol + ":" + i.EcuId));
                var engine = items[0];
                // The J1939 engine item carries only a VIN the J1939 link gave.
                Assert.Equal(j1939Vin ? EngineVin : "", engine.Vin);
                Assert.Equal("HDS J1939", engine.ApplicationName);
                Assert.Equal("Engine #1", engine.EcuLongName);
                Assert.Equal(0x2100, engine.FamilyIndex);
                Assert.Equal("Transmission #1", items[1].EcuShortName);
                Assert.Equal("Brakes, Power Unit", items[2].EcuLongName);
                Assert.Equal(0x1188, items[2].FamilyIndex);
            }
        }

        /// <summary>A connect for the J1939 link alone opens only that link, and a scan of both links then scans it.</summary>
        [Fact]
        public void AScanOfBothLinksAfterAJ1939ConnectScansTheConnectedLink()
        {
            var truck = Truck("PACCR", j1939Vin: true);
            using (var folder = new Rp1210Folder())
            {
                var autoId = Connect(folder, truck, AutoIdScanMode.J1939);

                var items = autoId.Scan(AutoIdScanMode.J1587AndJ1939);

                Assert.Equal(new[] { "J1939:DiscoveryString=127.0.0.1" }, truck.ConnectedProtocols);
                Assert.Equal(new[] { "J1939:0", "J1939:3" }, items.Select(i => i.Protocol + ":" + i.EcuId));
                Assert.Equal(EngineVin, autoId.Vin);
            }
        }

        [Fact]
        public async Task AScanAfterAnotherListsEachModuleOnce()
        {
            var truck = Truck("PACCR", j1939Vin: true);
            using (var folder = new Rp1210Folder())
            {
                var autoId = Connect(folder, truck);
                autoId.Scan(AutoIdScanMode.J1587AndJ1939);

                autoId.Connect();
                var items = await autoId.ScanAsync();

                Assert.Equal(new[] { "J1939:0", "J1939:3", "J1708:136" }, items.Select(i => i.Protocol + ":" + i.EcuId));
            }
        }

        [Fact]
        public void ManufacturerIdentificationMarksATorlalorEngine()
        {
            var truck = Truck("CMMNS", j1939Vin: true);
            using (var folder = new Rp1210Folder())
            {
                var autoId = Connect(folder, truck);

                var items = autoId.Scan(AutoIdScanMode.ManufacturerIdentification);

                var engine = items.First(i => i.Protocol == Xvds.Protocol.J1939);
                Assert.Equal(0, engine.EcuId);
                Assert.Equal(1350, engine.ModuleId);
                Assert.Equal("Torlalor", engine.ApplicationName);
                Assert.Equal("CMMNS", engine.ReceivedMake);
                Assert.Equal(EngineVin, engine.Vin);
            }
        }
    }
}
