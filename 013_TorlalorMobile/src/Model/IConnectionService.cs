/*
 * Connects to a vehicle from AutoId items and disconnects from it, exposing the connection state
 * and a session id. Raises events for state changes, for module initialization and for whether to
 * proceed with failed modules.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
    public interface IConnectionService
    {
        event EventHandler AllModulesInitialized;
        event ConnectVehicleEventHandler ConnectVehicleStateChanged;
        event EventHandler ConnectionTypeChanged;
        event EventHandler<IXvdsModule> ModuleInitialized;
        event ProceedWithFailedModulesEventHandler ProceedWithFailedModules;

        ConnectionType ConnectionType { get; }
        Guid SessionId { get; }

        Task ConnectAsync(IList<AutoIdItem> autoIdItems);
        Task DisconnectAsync();
    }
}
