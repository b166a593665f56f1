/*
 * Declares module and datapoint queries: locating modules by role or parent, reading fault codes
 * and trip, life, vehicle-info and category datapoints, and producing display names and values.
 * Also carries a settable VIN with a change event.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public interface IModuleService
    {
        event EventHandler VinChanged;

        string Vin { get; set; }

        string GetModuleDescription(IXvdsModule module);
        IXvdsModule FindParentModule(IXvdsModule module);
        IList<IXvdsFaultCode> GetFaultCodes(IXvdsModule module);
        /// <summary>
        /// Takes a list of UDI numbers, the same kind of value DatapointModel.Udi returns.
        /// </summary>
        IList<IXvdsDatapoint> GetParameters(IXvdsModule module, IList<int> udis);
        IList<IXvdsDatapoint> GetTripDatapoints();
        IList<IXvdsDatapoint> GetTripDatapoints(IXvdsModule module);
        IList<IXvdsDatapoint> GetLifeDatapoints();
        IList<IXvdsDatapoint> GetLifeDatapoints(IXvdsModule module);
        IList<IXvdsDatapoint> GetVehicleInfoDatapoints(IXvdsModule module);
        IXvdsModule GetEngineModule();
        IXvdsModule GetBrakeModule();
        /// <summary>
        /// Unlike GetBrakeModule, returns a concrete List of modules rather than a single one.
        /// </summary>
        System.Collections.Generic.List<IXvdsModule> GetBrakeModules();
        IXvdsModule GetTransmissionModule();
        string GetVin();
        string GetFriendlyModuleName(int sourceAddress);
        string GetFriendlyDatapointDescription(IXvdsDatapoint datapoint);
        string GetFriendlyDatapointValue(IXvdsDatapoint datapoint);
        ModuleModel GetModuleModel(IXvdsModule module);
        System.Collections.Generic.List<IXvdsDatapoint> GetCategoryDatapointsWithValues(IXvdsCategory category);
    }
}
