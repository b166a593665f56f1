/*
 * Declares a disposable session contract with settable vendor, device, discovery-string and
 * product inputs, connect and disconnect calls, scanning, and read-only results such as
 * AutoIdItems, Vin and VinIsValid. Scan takes its mode as an argument, while ScanAsync takes none.
 */
using Dorvodor.AutoId.Lite.Common;
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvodor.AutoId.Lite
{
    public interface IAutoIdLite : IDisposable
    {
        List<AutoIdItem> AutoIdItems { get; }
        AutoIdScanMode ScanMode { get; set; }
        string Vin { get; }
        bool VinIsValid { get; }
        Vendor Vendor { get; set; }
        Device Device { get; set; }
        string DiscoveryString { get; set; }
        ProductId Product { get; set; }

        void Connect();
        void Disconnect();
        List<AutoIdItem> Scan(AutoIdScanMode scanMode);
        Task<List<AutoIdItem>> ScanAsync();
    }
}
