/*
 * Exposes a vehicle scan, run directly or as a task, that returns AutoId items. Keeps the last
 * items, the scan mode, the VIN and its validity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public interface IScanVehicleService
    {
        List<AutoIdItem> AutoIdItems { get; }
        AutoIdScanMode ScanMode { get; }
        string Vin { get; }
        bool VinIsValid { get; }

        List<AutoIdItem> Scan();
        Task<List<AutoIdItem>> ScanAsync();
    }
}
