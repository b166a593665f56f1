/*
 * Scans a vehicle for diagnostic modules through AutoId, using the RP1210 client's vendor, device
 * and discovery settings, then orders the results. Scan and ScanAsync clear the stored items, set
 * the scan mode and call ScanThread. ScanThread runs ScanVehicle, then SortAutoIdItems, and stores
 * the sorted list in AutoIdItems. ScanVehicle connects, scans, copies VIN data and items when any
 * are found, and disconnects in a finally block. Every scan replaces AutoIdItems and ScanMode, but
 * an empty scan keeps the previous Vin and VinIsValid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Dorvodor.AutoId.Lite;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Xvds;


namespace Torlalor.Mobile.Model
{
    internal class ScanVehicleService : IScanVehicleService
    {
        const int LengthOfVin = 17;

        readonly IAutoIdLite autoId;
        readonly IRp1210Client rp1210Client;
        readonly ILogService log;

        public ScanVehicleService(IAutoIdLite autoId, IRp1210Client rp1210Client, ILogService log)
        {
            this.autoId = autoId;
            this.rp1210Client = rp1210Client;
            this.log = log;

            AutoIdItems = new List<AutoIdItem>();
            // RequestBroadcast is the mode reported before any scan. The parameterless Scan and
            // ScanAsync both switch it to UsingBroadcastLoop.
            ScanMode = AutoIdScanMode.RequestBroadcast;
        }


        public List<AutoIdItem> AutoIdItems { get; private set; }
        public AutoIdScanMode ScanMode { get; private set; }
        public string Vin { get; private set; }
        public bool VinIsValid { get; private set; }


        public List<AutoIdItem> Scan()
        {
            return Scan(AutoIdScanMode.UsingBroadcastLoop);
        }

        public List<AutoIdItem> Scan(AutoIdScanMode scanMode)
        {
            // Clear empties the list object held before the scan. ScanThread then replaces
            // AutoIdItems with a new list, so a caller holding the old reference sees it empty.
            AutoIdItems.Clear();
            ScanMode = scanMode;

            return ScanThread();
        }

        public async Task<List<AutoIdItem>> ScanAsync()
        {
            AutoIdItems.Clear();
            ScanMode = AutoIdScanMode.UsingBroadcastLoop;

            // Clearing and setting the mode happen on the calling thread. Only the scan and sort
            // run on a thread-pool thread through Task.Run.
            return await Task.Run(() => { return ScanThread(); });
        }


        List<AutoIdItem> ScanVehicle(AutoIdScanMode scanMode)
        {
            var result = new List<AutoIdItem>();

            // Copies the RP1210 client's vendor, device and discovery string into autoId before
            // Connect, so the scan uses the same adapter settings.
            autoId.Vendor = rp1210Client.Vendor;
            autoId.Device = rp1210Client.Device;
            autoId.DiscoveryString = rp1210Client.DiscoveryString;
            autoId.ScanMode = scanMode;
            // Connect sits before the try, so the finally block and its Disconnect cover only work
            // after a successful connect.
            autoId.Connect();

            try
            {
            log.WriteLine("Identifying modules on vehicle");

            if (autoId.Scan(scanMode).Count > 0)
            {
                log.WriteLine(string.Format("AutoId found {0} modules:", autoId.AutoIdItems.Count));

                foreach (var m in autoId.AutoIdItems)
                {
                    log.WriteLine(string.Format("{0} EcuId={1}, Protocol={2}", m.ApplicationName, m.EcuId, m.Protocol));
                }

                // Vin and VinIsValid change only when modules are found. An empty scan leaves the
                // values from the previous scan.
                Vin = autoId.Vin;
                VinIsValid = autoId.VinIsValid;

                // Items are copied into a new list, so later additions to or clearing of autoId's
                // own list do not alter the returned result.
                result.AddRange(autoId.AutoIdItems);
            }
            }
            finally
            {
                // Disconnect runs after both an empty and a non-empty scan, and also if Scan throws.
                autoId.Disconnect();
            }

            return result;
        }

        List<AutoIdItem> ScanThread()
        {
            AutoIdItems = ScanVehicle(ScanMode);
            AutoIdItems = SortAutoIdItems(AutoIdItems);

            return AutoIdItems;
        }

        /// <summary>
        /// Example: [J1708/136, J1939/3, J1939/0, ISO15765] becomes [J1939/0, ISO15765, J1708/136,
        /// J1939/3]. J1939/0 is taken in the first pass, then ISO15765, J1708/136 and J1939/3 in
        /// their passes.
        /// </summary>
        List<AutoIdItem> SortAutoIdItems(List<AutoIdItem> autoIdItems)
        {
            // This function sorts the list of AutoId modules based
            // on the desired test module addressing priority.
            var prioritized = new List<AutoIdItem>(autoIdItems);
            var sorted = new List<AutoIdItem>();
            var array = prioritized.ToArray();

            // The first four passes enumerate a snapshot array, so removing from prioritized
            // inside them does not disturb the enumeration. The first two passes take every J1939
            // match, and the next two take only the first match.
            foreach (var module in array)
            {
                if (module.Protocol == Protocol.J1939 && module.EcuId == 0)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                }
            }

            foreach (var module in array)
            {
                if (module.Protocol == Protocol.J1939 && module.EcuId == 1)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                }
            }

            foreach (var module in array)
            {
                if (module.Protocol == Protocol.J1708 && module.EcuId == 128)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in array)
            {
                if (module.Protocol == Protocol.Uds && module.EcuId == 2016)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            // From here the loops enumerate prioritized itself, so the break right after Remove is
            // needed. Continuing to enumerate a List after changing it throws
            // InvalidOperationException.
            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.KWP2000 && module.EcuId == 0)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.ISO15765)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.J1939 && module.EcuId == 11)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.J1708 && module.EcuId == 136)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.J1939 && module.EcuId == 3)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            foreach (var module in prioritized)
            {
                if (module.Protocol == Protocol.J1708 && module.EcuId == 130)
                {
                    sorted.Add(module);
                    prioritized.Remove(module);
                    break;
                }
            }

            // Modules not picked by any pass follow the prioritized ones, in their original
            // relative order.
            sorted.AddRange(prioritized);

            return sorted;
        }
    }
}
