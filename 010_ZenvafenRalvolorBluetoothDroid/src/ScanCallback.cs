/*
 * Receives LE scan results as a BluetoothAdapter.ILeScanCallback, decodes the raw advertisement
 * bytes into a string-keyed dictionary and raises DeviceDiscovered with it and the RSSI.
 * ParseScanRecord splits the record into length-prefixed blocks and dispatches on block type.
 * Manufacturer-specific blocks go to ParseManufacturerData, which reads a little-endian company
 * code and then a chain of tagged sub-records. A later block of the same type overwrites the
 * earlier value. The class also derives from Android Service, and OnBind hands out a plain Binder.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth.LE;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Bluetooth;
using Zenvafen.Ralvolor.Bluetooth.Events;
using Java.Util;
using Java.Util.Concurrent;

namespace Zenvafen.Ralvolor.Bluetooth.Droid
{
    public class ScanCallback : Service, BluetoothAdapter.ILeScanCallback
    {
        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            Console.WriteLine("===ScanCallback::OnLeScan().::start");
            var advertismentData = ParseScanRecord(scanRecord);
            // Copying the delegate to a local means a subscriber leaving between the null check
            // and the call cannot cause a NullReferenceException.
            var handler = DeviceDiscovered;
            if (handler != null)
            {
                // The BluetoothDevice is passed as the sender and the args' first argument is
                // null, so subscribers get the device from the sender.
                handler.Invoke(device, new DeviceDiscoveredEventArgs(null, advertismentData, rssi));
            }
            Console.WriteLine("===ScanCallback::OnLeScan().::end");
        }

        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered; 

        private Dictionary<string, object> ParseScanRecord(byte[] scanRecord)
        {
            Console.WriteLine("===ScanCallback::ParseScanRecord().::start");
            var advertisementData = new Dictionary<string, object>();

            // Each block is a length byte followed by that many bytes, the first being the type;
            // e.g. {0x02,0x01,0x06,0x03,0x09,0x41,0x42} splits into {0x01,0x06} and
            // {0x09,0x41,0x42}.
            var blockDatas = scanRecord;
            var datas = new List<byte[]>();
            while (blockDatas.Length != 0)
            {
                datas.Add(blockDatas.Skip(1).Take(blockDatas[0]).ToArray());
                // A length larger than what remains takes only the rest and then empties the
                // buffer, ending the loop; a zero length adds an empty block and advances one
                // byte, which is how trailing zero padding is consumed.
                blockDatas = blockDatas.Skip(1 + blockDatas[0]).ToArray();
            }

            // Empty blocks from zero length bytes are skipped, since they have no type byte.
            foreach (var blockData in datas.Where(b => b.Count() > 0))
            {
                
                var blockDataType = blockData[0];
                var blockDataBody = blockData.Skip(1).ToArray();

                switch (blockDataType)
                {
                        //Complete local name
                    case 0x09:
                        // E.g. body {0x41,0x42} gives "AB"; removing first lets a repeated block
                        // replace the earlier name instead of Add throwing on a duplicate key.
                        if (advertisementData.ContainsKey("Name"))
                        {
                            advertisementData.Remove("Name");
                        }
                            advertisementData.Add("Name", System.Text.Encoding.UTF8.GetString(blockDataBody));
                        break;
                        //Shortened local name
                    case 0x08:
                        if (advertisementData.ContainsKey("ShortName"))
                        {
                            advertisementData.Remove("ShortName");
                        }
                            advertisementData.Add("ShortName", System.Text.Encoding.UTF8.GetString(blockDataBody));
                        break;
                        //Manufacturer specific data
                    case 0xFF:
                        // The body after the type byte is parsed straight into the same
                        // dictionary.
                        ParseManufacturerData(blockDataBody, advertisementData);
                        break;
                        //Flags
                    case 0x01:
                        // Flags and type 0x19 are discarded, like any type the switch does not
                        // list.
                        break;
                    case 0x19:
                        break;
                }
            }
            
            Console.WriteLine("===ScanCallback::ParseScanRecord().::end");
            return advertisementData;
        }

        private void ParseManufacturerData(byte[] blockData, Dictionary<string, object> advertisementData)
        {
            Console.WriteLine("===ScanCallback::ParseManufacturerData().::start");
            // Fewer than two bytes cannot hold the company code, so the block adds nothing.
            if (blockData.Length < 2)
            {
                return;
            }

            // Little-endian: bytes {0x34,0x12} give 0x1234.
            var companyIdentifierCode = (UInt16)((blockData[1] << 8) + blockData[0]);
            if (advertisementData.ContainsKey("CompanyIdentifierCode"))
            {
                advertisementData["CompanyIdentifierCode"] = companyIdentifierCode;
            }
            else
            {
                advertisementData.Add("CompanyIdentifierCode", companyIdentifierCode);
            }

            if (blockData.Length > 2)
            {
                var deviceIdLength = blockData.Length - 1;
                // Takes every byte but the last, from the start of the body with the company code
                // bytes included, and decodes them as ASCII; e.g. a 5-byte body yields a
                // 4-character DeviceId.
                var deviceIdBytes = blockData.Take(deviceIdLength).ToArray();

                var deviceId = System.Text.Encoding.ASCII.GetString(deviceIdBytes);
                if (advertisementData.ContainsKey("DeviceId"))
                {
                    advertisementData["DeviceId"] = deviceId;
                }
                else
                {
                    advertisementData.Add("DeviceId", deviceId);
                }
            }

            // Each sub-record after the company code is a tag byte plus a fixed-size payload; an
            // unknown tag, or a 0x01 or 0x02 payload too short for its tag, ends the loop by
            // emptying the buffer.
            blockData = blockData.Skip(2).ToArray();
            while (blockData.Length != 0)
            {
                switch (blockData[0])
                {
                    // Up to three version bytes follow the tag; each key is set only if its byte
                    // is present, so a short record stores just the leading versions, and skipping
                    // 4 past the end leaves an empty array.
                    case 0x00:
                        if (advertisementData.ContainsKey("API Major version"))
                        {
                            if (blockData.Length > 1)
                            {
                                advertisementData["API Major version"] = blockData[1];
                            }
                        }
                        else
                        {
                            if (blockData.Length > 1)
                            {
                                advertisementData.Add("API Major version", blockData[1]);
                            }
                        }
                        if (advertisementData.ContainsKey("API Minor version"))
                        {
                            if (blockData.Length > 2)
                            {
                                advertisementData["API Minor version"] = blockData[2];
                            }
                        }
                        else
                        {
                            if (blockData.Length > 2)
                            {
                                advertisementData.Add("API Minor version", blockData[2]);
                            }
                        }
                        if (advertisementData.ContainsKey("Config version"))
                        {
                            if (blockData.Length > 3)
                            {
                                advertisementData["Config version"] = blockData[3];
                            }
                        }
                        else
                        {
                            if (blockData.Length > 3)
                        {
                            advertisementData.Add("Config version", blockData[3]);
                            }
                        }
                        blockData = blockData.Skip(4).ToArray();
                        break;
                    case 0x01:
                        // Needs the tag plus four bytes, decoded as UTF-8 into the authorization
                        // code.
                        if (blockData.Length > 4)
                        {
                            if (advertisementData.ContainsKey("Authorization code"))
                            {
                                advertisementData["Authorization code"] = System.Text.Encoding.UTF8.GetString(blockData, 1, 4);
                            }
                            else
                            {
                                advertisementData.Add("Authorization code", System.Text.Encoding.UTF8.GetString(blockData, 1, 4));
                            }
                            blockData = blockData.Skip(5).ToArray();
                        }
                        else
                        {
                            blockData = new byte[] {};
                        }
                        break;
                    case 0x02:
                        // Needs the tag plus ten bytes, decoded as UTF-8; the next sub-record
                        // starts eleven bytes on.
                        if (blockData.Length > 10)
                        {
                            if (advertisementData.ContainsKey("Linked User Message"))
                            {
                                advertisementData["Linked User Message"] = System.Text.Encoding.UTF8.GetString(blockData, 1, 10);
                            }
                            else
                            {
                                advertisementData.Add("Linked User Message", System.Text.Encoding.UTF8.GetString(blockData, 1, 10));
                            }
                            blockData = blockData.Skip(11).ToArray();
                        }
                        else
                        {
                            blockData = new byte[] {};
                        }
                        break;
                    default:
                        blockData = new byte[] {};
                        break;
                }
            }
            Console.WriteLine("===ScanCallback::ParseManufacturerData().::end");
        }

        public override IBinder OnBind(Intent intent)
        {
            // Returns a new plain Binder on each call.
            return new Binder();
        }
    }
}
