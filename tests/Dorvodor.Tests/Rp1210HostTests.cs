/*
 * Checks how the RP1210 host reads its configuration. Each test writes two files into an
 * Rp1210Folder: rp121032.ini, whose APIImplementations line names the vendors, and a vendor ini.
 * It then builds Rp1210Api.Rp1210 over a SimulatedRp1210Api and that folder, and inspects the
 * vendors it lists. Variants of Rp1210Folder.VendorIni are made with string Replace, so they
 * depend on that text containing the replaced lines exactly, with \n endings. A Replace that
 * matches nothing leaves the ini unchanged.
 */
using System.Linq;
using Dorvodor.Rp1210Api;
using Xunit;

namespace Dorvodor.Tests
{
    public class Rp1210HostTests
    {
        [Fact]
        public void ListsVendorsDevicesAndProtocolsFromTheIniFiles()
        {
            using (var folder = new Rp1210Folder())
            {
                // The vendor name TESTLINK is looked up as the lowercase file testlink.ini, which
                // is written next.
                folder.Write("rp121032.ini", "[RP1210Support]\r\nAPIImplementations=TESTLINK\r\n");
                folder.Write("testlink.ini", Rp1210Folder.VendorIni);

                var host = new Rp1210Api.Rp1210(new SimulatedRp1210Api(), folder);

                var vendor = Assert.Single(host.Vendors);
                Assert.Equal(RP1210ErrorCodes.NO_ERRORS, vendor.LastError);
                Assert.Equal("Test Adapter Inc.", vendor.VendorName);
                Assert.Equal(Implementations.RP1210C, vendor.RP1210);
                Assert.Equal(new[] { "USB Link", "Bluetooth Link" }, vendor.SupportedDevices.Select(d => d.Description));
                Assert.Equal(new[] { Protocols.J1939, Protocols.J1708, Protocols.ISO15765 }, vendor.SupportedProtocols.Select(p => p.ProtocolType));

                var usb = vendor.SupportedDevices[0];
                Assert.Equal(3, usb.ProtocolList.Length);
                Assert.Equal(2, usb.ProtocolList.Single(p => p.ProtocolType == Protocols.J1939).Channels);
                Assert.Equal(new[] { "250", "500", "Auto" }, usb.ProtocolList[0].ProtocolSpeeds);
                // The Bluetooth device offers one protocol fewer than the USB device, so protocols
                // are kept per device rather than copied from the vendor's list.
                Assert.Equal(2, vendor.SupportedDevices[1].ProtocolList.Length);

                // Initialize must succeed before TimeStampWeight is checked; the vendor ini sets
                // it with TimeStampWeight=1000.
                Assert.Equal(RP1210ErrorCodes.NO_ERRORS, vendor.Initialize());
                Assert.Equal(1000u, vendor.TimeStampWeight);
            }
        }

        [Fact]
        public void InitializeReadsTheMessageAndErrorStrings()
        {
            using (var folder = new Rp1210Folder())
            {
                folder.Write("rp121032.ini", "[RP1210Support]\r\nAPIImplementations=TESTLINK\r\n");
                // The MessageString and ErrorString lines are inserted directly after
                // TimeStampWeight=1000 in the vendor ini.
                folder.Write("testlink.ini", Rp1210Folder.VendorIni.Replace("TimeStampWeight=1000\n", "TimeStampWeight=1000\nMessageString=testlink\nErrorString=testlinkerror\n"));
                var vendor = Assert.Single(new Rp1210Api.Rp1210(new SimulatedRp1210Api(), folder).Vendors);

                Assert.Equal(RP1210ErrorCodes.NO_ERRORS, vendor.Initialize());

                Assert.Equal("testlink", vendor.MessageString);
                Assert.Equal("testlinkerror", vendor.ErrorString);
            }
        }

        [Fact]
        public void MissingIniGivesNoVendors()
        {
            using (var folder = new Rp1210Folder())
            {
                var host = new Rp1210Api.Rp1210(new SimulatedRp1210Api(), folder);

                // Without rp121032.ini the host builds no vendor array at all (null, not empty)
                // and records the error on itself.
                Assert.Null(host.Vendors);
                Assert.Equal(RP1210ErrorCodes.API_RP1210_INI_NOT_FOUND, host.LastError);
            }
        }

        [Fact]
        public void MissingVendorIniMarksTheVendor()
        {
            using (var folder = new Rp1210Folder())
            {
                folder.Write("rp121032.ini", "[RP1210Support]\r\nAPIImplementations=TESTLINK,GONE\r\n");
                folder.Write("testlink.ini", Rp1210Folder.VendorIni);

                var host = new Rp1210Api.Rp1210(new SimulatedRp1210Api(), folder);

                // GONE still gets an entry, second in APIImplementations order, carrying its own
                // error and no devices, while TESTLINK loads as usual.
                Assert.Equal(2, host.Vendors.Length);
                Assert.Equal(RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND, host.Vendors[1].LastError);
                Assert.Null(host.Vendors[1].SupportedDevices);
            }
        }

        [Fact]
        public void VendorIniWithoutDevicesKeepsItsError()
        {
            using (var folder = new Rp1210Folder())
            {
                folder.Write("rp121032.ini", "[RP1210Support]\r\nAPIImplementations=TESTLINK\r\n");
                // Removing the Devices=1,2 line leaves the vendor ini present but without devices,
                // and that case is reported with the same not-found error.
                folder.Write("testlink.ini", Rp1210Folder.VendorIni.Replace("Devices=1,2\nProtocols", "Protocols"));

                var host = new Rp1210Api.Rp1210(new SimulatedRp1210Api(), folder);

                var vendor = Assert.Single(host.Vendors);
                Assert.Equal(RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND, vendor.LastError);
                Assert.Null(vendor.SupportedDevices);
            }
        }
    }
}
