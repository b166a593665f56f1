/*
 * Wraps an IXvdsClient to answer questions about vehicle modules: it orders modules for display,
 * picks the engine, brake and transmission modules by protocol and ECU ID, reads the VIN, fault
 * codes and groups of datapoints, and turns module numbers and datapoint values into display text.
 * Most reads go straight to the client's Modules collection or to the module passed in.
 * GetFaultCodes is the stateful path. It shares three ManualResetEvents, a timer and a list of
 * completed module handles with the event handlers wired up in the constructor, and it blocks the
 * calling thread until those handlers signal. Saving user preferences pushes the chosen unit type
 * to every module.
 */
using CommonServiceLocator;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// A service to retrieve information from modules.
    /// </summary>
    internal class ModuleService : IModuleService
    {
        // Maximum number of milliseconds to wait for faults.
        private const int MaxTimeToWaitForFaults = 10000;
        // Module ID for OBD-2. This is a fixed value that comes from OBD-2.
        private const int ModuleIdObd2 = 5;

        /// <summary>
        /// Source of the module list used by every lookup here; its ConnectionStatusReceived and
        /// GeneralMessageReceived events feed the fault-code handshake.
        /// </summary>
        private readonly IXvdsClient xvdsClient;
        /// <summary>
        /// Read on each Saved event to choose metric or English units.
        /// </summary>
        private readonly IUserPreferences userPreferences;
        private readonly ILogService log;
        /// <summary>
        /// Backing field for Vin; the setter compares against it so VinChanged fires only on real
        /// changes.
        /// </summary>
        private string vin;
        /// <summary>
        /// Holds the last list returned by GetParameters; the other datapoint methods use their own
        /// locals of the same name instead.
        /// </summary>
        private IList<IXvdsDatapoint> datapoints;
        /// <summary>
        /// Set only by OnFaultTimerElapsed; GetFaultCodes waits on it without a timeout, so its
        /// cleanup cannot run until the timer fires.
        /// </summary>
        private ManualResetEvent faultResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by Module_FaultCodeReceived when any fault code arrives; one of the two handles that
        /// can end the first wait in GetFaultCodes.
        /// </summary>
        private ManualResetEvent faultReceivedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set when a FAULT_REQUEST_COMPLETE message arrives, or when GetFaultCodes finds the
        /// module's handle already recorded as complete.
        /// </summary>
        private ManualResetEvent faultRequestCompleteEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created fresh on each GetFaultCodes call and set back to null at its end, which is why
        /// the fault handler reaches it through a null-conditional call.
        /// </summary>
        private ITimer faultTimer;
        // The list of handles for modules whose fault request has completed.
        private List<int> modulesWithFaultRequestCompleted = new List<int>();

        /// <summary>
        /// Creates an instance of the <see cref="ModuleService"/> class.
        /// </summary>
        /// <param name="xvdsClient">The XVDS client.</param>
        /// <param name="userPreferences">The preferences for the user.</param>
        /// <param name="log">The means to log messages.</param>
        public ModuleService(IXvdsClient xvdsClient, IUserPreferences userPreferences, ILogService log)
        {
            this.xvdsClient = xvdsClient;
            // These subscriptions are made once and nothing in this class removes them, so the
            // handlers run for as long as the service and the client live.
            this.xvdsClient.ConnectionStatusReceived += XvdsClient_ConnectionStatusReceived;
            this.xvdsClient.GeneralMessageReceived += XvdsClient_GeneralMessageReceived;
            this.userPreferences = userPreferences;
            // Each save reapplies the unit type to all modules, even if the unit setting did not
            // change.
            this.userPreferences.Saved += UserPreferences_Saved;
            this.log = log;
        }

        /// <summary>
        /// Raised when the VIN changes.
        /// </summary>
        public event EventHandler VinChanged;

        /// <summary>
        /// Gets or sets the VIN.
        /// </summary>
        public string Vin
        {
            get
            {
                return this.vin;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string, or null over
                // null, raises nothing; a change from null to a value raises once.
                if (this.vin != value)
                {
                    this.vin = value;
                    // Raised after the field is updated, so handlers that read Vin see the new
                    // value.
                    VinChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sorts the order of the modules to be displayed.
        /// </summary>
        /// <param name="modules">The list of modules.</param>
        /// <returns>A list of modules in the desired display order.</returns>
        public static IList<IXvdsModule> SortModules(IList<IXvdsModule> modules)
        {
            // Works on a copy so the caller's list is left untouched; matched modules are removed
            // from the copy, and whatever remains is appended at the end in its original order.
            var copyOfModules = new List<IXvdsModule>(modules);
            var list = new List<IXvdsModule>();

            // CPC
            foreach (var module in copyOfModules)
            {
                // Only the first J1939Tp module goes to the front; the break also ends the foreach
                // before the modified list is enumerated again, which List<T> would reject with an
                // exception.
                if (module.Protocol == Dorvodor.Xvds.Protocol.J1939Tp)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Snapshot taken after the first removal; the next loops enumerate this array rather
            // than the list because they remove every match without breaking, and removing from a
            // list under its own foreach throws.
            var modulesArray = copyOfModules.ToArray();

            // ECM1
            foreach (var module in modulesArray)
            {
                // Every Mdi module with EcuId 0 on channel 0 or 1 is taken, not just the first, so
                // several can land here in their original order; channel 2 goes to the next group
                // and any higher channel falls to the tail.
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi &&
                    module.EcuId == 0 &&
                    (module.AutoIdItem.Channel == 0 || module.AutoIdItem.Channel == 1))
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                }
            }

            // ECM2
            foreach (var module in modulesArray)
            {
                // Same test as the group above, but for channel 2 only.
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi &&
                    module.EcuId == 0 &&
                    module.AutoIdItem.Channel == 2)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                }
            }

            // HVAC
            foreach (var module in modulesArray)
            {
                // All Mdi modules with EcuId 1 are taken, whatever their channel.
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi && module.EcuId == 1)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                }
            }

            // Virtual engine module
            foreach (var module in modulesArray)
            {
                // Enumerates the snapshot with a break; the array still holds modules removed
                // above, but none of them are J1939, so no module is added twice.
                if (module.Protocol == Dorvodor.Xvds.Protocol.J1939 && module.EcuId == 128)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Hyperion Gateway module
            foreach (var module in copyOfModules)
            {
                // From here on, each group takes at most one module and breaks right after Remove,
                // so enumerating copyOfModules directly is allowed.
                if (module.Protocol == Dorvodor.Xvds.Protocol.Hgw &&
                    module.EcuId == 0)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Takes the first Mdi module with EcuId 11 and places it between the gateway and the
            // virtual brake module.
            foreach (var module in copyOfModules)
            {
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi && module.EcuId == 11)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Virtual brake module
            foreach (var module in copyOfModules)
            {
                // Takes the first J1939 module with EcuId 136, following the Mdi EcuId 11 group.
                if (module.Protocol == Dorvodor.Xvds.Protocol.J1939 &&
                    module.EcuId == 136)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Transmission
            foreach (var module in copyOfModules)
            {
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi && module.EcuId == 3)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // The first Mdi module with EcuId 4 follows the transmission group.
            foreach (var module in copyOfModules)
            {
                if (module.Protocol == Dorvodor.Xvds.Protocol.Mdi && module.EcuId == 4)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Virtual transmission module
            foreach (var module in copyOfModules)
            {
                // Last single-take group; anything still in the copy after this, such as J1939
                // modules with other EcuIds, is appended unchanged.
                if (module.Protocol == Dorvodor.Xvds.Protocol.J1939 &&
                    module.EcuId == 130)
                {
                    list.Add(module);
                    copyOfModules.Remove(module);
                    break;
                }
            }

            // Add any remaining modules
            list.AddRange(copyOfModules);

            // Example: input order [J1939 EcuId 136, Mdi EcuId 3, J1939Tp] comes back as [J1939Tp,
            // J1939 EcuId 136, Mdi EcuId 3]; extra modules for a single-take group, such as a
            // second Mdi EcuId 3, stay at the tail.
            return list;
        }

        /// <summary>
        /// Gets the description, including bus and channel, of the module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The description of the module.</returns>
        public string GetModuleDescription(IXvdsModule module)
        {
            // The protocol text comes from the client library; this method only adds the channel
            // suffix.
            string busProtocol = Dorvodor.Xvds.XvdsClient.GetStringFromProtocol(module.Protocol);

            // Only pay attention to the channel if the module is on sub-channel.
            if (module.AutoIdItem.Channel > 0)
            {
                // Example: a module named ABS on channel 2 yields "ABS - <protocol text> - Ch2"; a
                // channel of 0 or below drops the suffix and yields "ABS - <protocol text>".
                return string.Format("{0} - {1} - Ch{2}", module.Name, busProtocol, module.AutoIdItem.Channel);
            }

            return string.Format("{0} - {1}", module.Name, busProtocol);
        }

        /// <summary>
        /// Gets the top most parent module (or the module itself) of the module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The top most parent module (or the module itself).</returns>
        public IXvdsModule FindParentModule(IXvdsModule module)
        {
            // A null module returns null instead of throwing.
            if (null == module)
            {
                return null;
            }

            // Already top most parent.
            if (0 == module.AutoIdItem.ParentModuleId)
            {
                // ParentModuleId 0 marks a module with no parent, so the module itself is the
                // answer.
                return module;
            }

            // Find parent in the list of modules.
            foreach (var moduleToCheck in xvdsClient.Modules)
            {
                // A parent must share the FamilyIndex and have a ModuleId equal to this module's
                // ParentModuleId; the first match in Modules order wins, and the module itself is
                // skipped.
                if (moduleToCheck != module &&
                    moduleToCheck.AutoIdItem.FamilyIndex == module.AutoIdItem.FamilyIndex &&
                    moduleToCheck.ModuleId == module.AutoIdItem.ParentModuleId)
                {
                    // Returns the match as is; its own ParentModuleId is not followed, so the
                    // search goes only one level up.
                    return moduleToCheck;
                }
            }

            // No matching parent in the current module list gives null, the same result as a null
            // input.
            return null;
        }

        /// <summary>
        /// Gets the fault codes for the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>A list of fault codes.</returns>
        public IList<IXvdsFaultCode> GetFaultCodes(IXvdsModule module)
        {
            // A new timer instance is resolved from the service locator on every call and stored
            // in the shared field so that Module_FaultCodeReceived can reach it.
            faultTimer = ServiceLocator.Current.GetInstance<ITimer>();
            faultTimer.AutoReset = false;
            faultTimer.Enabled = true;
            // Sets the quiet period after faults: ModuleId 1051 gets 3700 ms and every other
            // module gets 1000 ms, so a module with ModuleId 5 waits 1000 ms.
            faultTimer.Interval = module.ModuleId == 1051 ? 3700 : 1000;
            // Setting Enabled to false will prevent the timer from starting.
            faultTimer.Enabled = false;
            // The timer's Elapsed event drives the only exit from the final wait below.
            faultTimer.Elapsed += OnFaultTimerElapsed;

            // Attached before SubscribeFaultCodeGroups so that a fault code arriving right after
            // subscription still sets faultReceivedEvent.
            module.FaultCodeReceived += Module_FaultCodeReceived;

            // These events are manual-reset and stay set after a previous call, so all three must
            // be cleared before subscribing, or the waits below would pass at once.
            faultResetEvent.Reset();
            faultReceivedEvent.Reset();
            faultRequestCompleteEvent.Reset();

            module.SubscribeFaultCodeGroups();

            // A handle recorded by XvdsClient_GeneralMessageReceived counts as completion, so the
            // wait below ends at once for a module whose request finished earlier and whose record
            // has not been cleared by a full disconnect.
            if (modulesWithFaultRequestCompleted.Contains(module.Handle))
            {
                // The fault request for this module has already completed. Simulate the event.
                faultRequestCompleteEvent.Set();
            }

            // Ends on the first fault code, on a completed request from any module, or after 10000
            // ms; the return value is not checked, so every outcome leads to the same cleanup.
            WaitHandle.WaitAny(new WaitHandle[] { faultRequestCompleteEvent, faultReceivedEvent }, MaxTimeToWaitForFaults);

            // Clean up
            faultTimer.Reset();
            // Blocks with no timeout until OnFaultTimerElapsed sets the event; each fault code
            // that arrives meanwhile calls the timer's Reset again, just as the line above does.
            faultResetEvent.WaitOne();
            faultTimer.Stop();
            // Detached before the field is cleared, so a later elapse of this timer cannot set
            // faultResetEvent during the next call.
            faultTimer.Elapsed -= OnFaultTimerElapsed;
            faultTimer = null;

            // Detached before unsubscribing; a fault code that arrives after this point no longer
            // touches the events.
            module.FaultCodeReceived -= Module_FaultCodeReceived;

            module.UnsubscribeFaultCodeGroups();

            // ToList builds a new list from module.FaultCodes after unsubscribing, so later
            // additions to the module's collection do not appear in the returned list.
            return module.FaultCodes.ToList();
        }

        /// <summary>
        /// Gets the parameters (datapoints) with the specified UDIs.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="udis">The list of UDIs to retrieve datapoints for.</param>
        /// <returns>A list of datapoints.</returns>
        public IList<IXvdsDatapoint> GetParameters(IXvdsModule module, IList<int> udis)
        {
            // The result is stored in the datapoints field, replacing whatever an earlier call
            // left there.
            datapoints = module.GetDatapoints(udis);

            // Null entries are dropped, so the returned list can be shorter than udis; the field
            // then refers to this new list.
            datapoints = (from o in datapoints where o != null select o).ToList();

            // Ensure that the description and engineering state is correct before returning the datapoints.
            foreach (var datapoint in datapoints)
            {
                // This runs after filtering, so no call is made on a null entry.
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
            }

            return datapoints;
        }

        /// <summary>
        /// Gets all of the trip datapoints from all modules.
        /// </summary>
        /// <returns>A list of trip datapoints.</returns>
        public IList<IXvdsDatapoint> GetTripDatapoints()
        {
            // Results are concatenated in Modules order; a module whose trip update leaves its
            // flag false adds nothing.
            var datapoints = new List<IXvdsDatapoint>();

            foreach (var module in xvdsClient.Modules)
            {
                // Each module runs its own UpdateTripData command, so one call touches every
                // module in Modules in turn.
                var tripDatapoints = GetTripDatapoints(module);
                datapoints.AddRange(tripDatapoints);
            }

            return datapoints;
        }

        /// <summary>
        /// Gets the trip datapoints for the specific module.
        /// </summary>
        /// <returns>A list of trip datapoints for the specified module.</returns>
        public IList<IXvdsDatapoint> GetTripDatapoints(IXvdsModule module)
        {
            var datapoints = new List<IXvdsDatapoint>();
            var updated = false;

            log.WriteLine($"Update trip data for module {module.ModuleId}");
            // The command reports through the ref flag; updated stays false unless the module sets
            // it, and in that case no categories are read at all.
            module.RunVehicleAppCommand(VehicleAppCommand.UpdateTripData, ref updated);
            log.WriteLine($"Trip data updated for module {module.ModuleId}");

            if (updated)
            {
                // Categories whose SymbolicName starts with MobileTripLife, compared
                // case-sensitively, are preferred; the Where is deferred, so the category
                // collection is enumerated once for Count and again in the foreach.
                var categories = module.GetCategories(XvdsCategoryType.Manual, true).Where(o => o.SymbolicName.StartsWith("MobileTripLife", StringComparison.Ordinal));
                if (categories.Count() > 0)
                {
                    foreach (IXvdsCategory category in categories)
                    {
                        // The trip, life and vehicle info methods all call GetDatapoints with
                        // these same arguments.
                        var tripDatapoints = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                        datapoints.AddRange(tripDatapoints);
                    }
                }
                else
                {
                    // Fallback when no MobileTripLife category exists: GetCategories is called
                    // again, and the TripData prefix is compared ignoring case, so tripdata and
                    // TRIPDATA also match.
                    foreach (var category in module.GetCategories(XvdsCategoryType.Manual, true))
                    {
                        if (category.SymbolicName.StartsWith("TripData", StringComparison.OrdinalIgnoreCase))
                        {
                            var tripDatapoints = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                            datapoints.AddRange(tripDatapoints);
                        }
                    }
                }
            }

            // Empty when the update flag stayed false or no category matched.
            return datapoints;
        }

        /// <summary>
        /// Gets all of the lifetime datapoints from all modules.
        /// </summary>
        /// <returns>A list of lifetime datapoints.</returns>
        public IList<IXvdsDatapoint> GetLifeDatapoints()
        {
            var datapoints = new List<IXvdsDatapoint>();

            // Same shape as GetTripDatapoints, but no update command is run on each module first.
            foreach (var module in xvdsClient.Modules)
            {
                var lifeDatapoints = GetLifeDatapoints(module);
                datapoints.AddRange(lifeDatapoints);
            }

            return datapoints;
        }

        /// <summary>
        /// Gets the lifetime datapoints for the specified module.
        /// </summary>
        /// <returns>A list of lifetime datapoints for the specified module.</returns>
        public IList<IXvdsDatapoint> GetLifeDatapoints(IXvdsModule module)
        {
            var datapoints = new List<IXvdsDatapoint>();

            // Only the uppercase LIFEDATA prefix matches (ordinal comparison), and there is no
            // fallback set, so a module without such a category adds nothing.
            var categories = module.GetCategories(XvdsCategoryType.Manual, true).Where(o => o.SymbolicName.StartsWith("LIFEDATA", StringComparison.Ordinal));
            if (categories.Count() > 0)
            {
                foreach (IXvdsCategory category in categories)
                {
                    var lifeDatapoints = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                    datapoints.AddRange(lifeDatapoints);
                }
            }

            return datapoints;
        }

        /// <summary>
        /// Gets the vehicle info datapoints for the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>A list of vehicle info datapoints.</returns>
        public IList<IXvdsDatapoint> GetVehicleInfoDatapoints(IXvdsModule module)
        {
            var datapoints = new List<IXvdsDatapoint>();

            var allCategories = module.GetCategories(XvdsCategoryType.Manual, true);
            // MobileVehicleInfo categories win; allCategories is fetched once and filtered again
            // below for the fallback.
            var categories = allCategories.Where(o => o.SymbolicName.StartsWith("MobileVehicleInfo", StringComparison.Ordinal));
            if (categories.Count() > 0)
            {
                foreach (IXvdsCategory category in categories)
                {
                    var vehicleInfoDatapoints = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                    datapoints.AddRange(vehicleInfoDatapoints);
                }
            }
            else
            {
                // The fallback prefix Vehicle Info is also case-sensitive; if neither prefix
                // matches, the result is empty.
                categories = allCategories.Where(o => o.SymbolicName.StartsWith("Vehicle Info", StringComparison.Ordinal));
                foreach (IXvdsCategory category in categories)
                {
                    var vehicleInfoDatapoints = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true);
                    datapoints.AddRange(vehicleInfoDatapoints);
                }
            }

            return datapoints;
        }

        /// <summary>
        /// Gets the engine module.
        /// </summary>
        /// <returns>The engine module if it exists.</returns>
        public IXvdsModule GetEngineModule()
        {
            // Tiers are tried in order, and the first tier with any match wins, taking its first
            // module in Modules order: Mdi EcuId 0, then J1939 EcuId 128, then ModuleIdObd2, then
            // Hgw EcuId 0. Example: when both an Mdi EcuId 0 module and a J1939 EcuId 128 module
            // exist, the Mdi one is returned.
            List<IXvdsModule> list = null;

            // ECM1
            list = xvdsClient.Modules.Where(m => m.EcuId == 0 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi).ToList();
            // ToList never yields null, so only the Count test decides; an Mdi EcuId 0 module on
            // any channel qualifies here, unlike the channel split in SortModules.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // Virtual engine module
            list = xvdsClient.Modules.Where(m => m.EcuId == 128 && m.Protocol == Dorvodor.Xvds.Protocol.J1939).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // OBD-2 module
            list = xvdsClient.Modules.Where(m => m.ModuleId == ModuleIdObd2).ToList();
            // This tier matches on ModuleId, not on EcuId and protocol as the other tiers do.
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // Hyperion Gateway module
            list = xvdsClient.Modules.Where(m => m.EcuId == 0 && m.Protocol == Dorvodor.Xvds.Protocol.Hgw).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // No tier matched, which includes the case of an empty Modules collection.
            return null;
        }

        /// <summary>
        /// Gets the brake module.
        /// </summary>
        /// <returns>The brake module if it exists.</returns>
        public IXvdsModule GetBrakeModule()
        {
            // Mdi EcuId 11 takes precedence over J1939 EcuId 136; the method returns null if
            // neither exists.
            List<IXvdsModule> list = null;

            // ABS module
            list = xvdsClient.Modules.Where(m => m.EcuId == 11 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // Virtual brake module
            list = xvdsClient.Modules.Where(m => m.EcuId == 136 && m.Protocol == Dorvodor.Xvds.Protocol.J1939).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the brake modules.
        /// </summary>
        /// <returns>The brake modules that exist.</returns>
        public List<IXvdsModule> GetBrakeModules()
        {
            // Unlike GetBrakeModule, every tier is checked, and each adds at most its first match,
            // so the list holds 0 to 11 modules in this fixed tier order. No module can appear
            // twice, because each test needs a different EcuId and protocol pair.
            List<IXvdsModule> list = new List<IXvdsModule>();
            IXvdsModule module = null;

            // ABS module
            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 11 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            // Virtual brake module
            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 136 && m.Protocol == Dorvodor.Xvds.Protocol.J1939);
            if (module != null)
            {
                list.Add(module);
            }

            // The remaining lookups add further Mdi and J1939 EcuIds in the same first-match way;
            // the list follows the order of these checks, not the order of Modules.
            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 12 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 13 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 14 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 202 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 137 && m.Protocol == Dorvodor.Xvds.Protocol.J1939);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 194 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 138 && m.Protocol == Dorvodor.Xvds.Protocol.J1939);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 186 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi);
            if (module != null)
            {
                list.Add(module);
            }

            module = xvdsClient.Modules.FirstOrDefault(m => m.EcuId == 139 && m.Protocol == Dorvodor.Xvds.Protocol.J1939);
            if (module != null)
            {
                list.Add(module);
            }

            // Returns an empty list, never null, when no brake module exists.
            return list;
        }

        /// <summary>
        /// Gets the transmission module.
        /// </summary>
        /// <returns>The transmission module if it exists.</returns>
        public IXvdsModule GetTransmissionModule()
        {
            // Mdi EcuId 3 is preferred over J1939 EcuId 130, the same order SortModules uses for
            // its transmission groups.
            List<IXvdsModule> list = null;

            // Transmission module
            list = xvdsClient.Modules.Where(m => m.EcuId == 3 && m.Protocol == Dorvodor.Xvds.Protocol.Mdi).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            // Virtual transmission module
            list = xvdsClient.Modules.Where(m => m.EcuId == 130 && m.Protocol == Dorvodor.Xvds.Protocol.J1939).ToList();
            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the VIN.
        /// </summary>
        /// <returns>The VIN if found; otherwise null.</returns>
        public string GetVin()
        {
            // One builder is reused for all modules. It is returned only when non-empty and is
            // cleared when the command fails, so leftover text from one module is never returned
            // for another. The capacity of 255 is only an initial size.
            StringBuilder vin = new StringBuilder(255);

            foreach (var module in xvdsClient.Modules)
            {
                // For each module, the standard VIN datapoint is tried first; the first module
                // with a valid value ends the search.
                var datapoint = module.GetDatapoint(Udi.Vin);
                if (datapoint != null)
                {
                    // Update the datapoint value.
                    datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                    if (datapoint.IsValidValue)
                    {
                        return datapoint.Value;
                    }
                }

                // Try using the alternate VIN datapoint.
                if (module.RunVehicleAppCommand((VehicleAppCommand)VehicleAppCommandCode.GetVin, vin) != XvdsResult.Success)
                {
                    // DLPR-7669 Remove all characters, not just the last character.
                    vin.Remove(0, vin.Length);
                }

                // Reached when the datapoint is missing or invalid; a command that succeeds but
                // writes nothing leaves the builder empty, so the loop moves on to the next
                // module.
                if (vin.Length > 0)
                {
                    return vin.ToString();
                }
            }

            // Null when no module yields a VIN, which includes an empty Modules collection.
            return null;
        }

        /// <summary>
        /// Gets the readable module name.
        /// </summary>
        /// <param name="sourceAddress">The source address of the target module.</param>
        /// <returns>The readable module name.</returns>
        public string GetFriendlyModuleName(int sourceAddress)
        {
            // Example: 11 returns ABS and 3 returns Transmission; any value not listed, negatives
            // included, returns Unknown rather than null.
            switch (sourceAddress)
            {
                case 3:
                    return "Transmission";
                case 11:
                    return "ABS";
                case 25:
                    return "HVAC, FCU Front";
                case 28:
                    return "ICUC";
                case 33:
                    return "Body Controller";
                case 37:
                    return "Central Gateway";
                case 58:
                    return "HVAC, ACU Rear";
                case 69:
                    return "PHVAC, Auxiliary";
                case 127:
                    return "MPC";
                case 236:
                    return "DCDM, Driver Door";
                case 237:
                    return "DCMP, Passenger Door";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Gets the readable datapoint description.
        /// </summary>
        /// <param name="datapoint">The datapoint.</param>
        /// <returns>The readable datapoint description.</returns>
        public string GetFriendlyDatapointDescription(IXvdsDatapoint datapoint)
        {
            if (datapoint == null)
            {
                // Null is rejected here, before datapoint.Udi is read.
                throw new ArgumentNullException(nameof(datapoint));
            }

            // Several UDIs share a label: 8, 9, 16 and 1703 all give Distance, and 56 and 954 both
            // give Oil Temperature, so the label alone does not identify the UDI.
            switch (datapoint.Udi)
            {
                case 2:
                    return "Vehicle Speed Limit";
                case 3:
                    return "Cruise Control Speed Limit";
                case 5:
                    return "Engine Idle Hours";
                case 6:
                    return "Engine Idle Fuel Used";
                case 8:
                case 9:
                    return "Distance";
                case 10:
                    return "Hours";
                case 11:
                    return "Fuel Used";
                case 12:
                    return "Average Fuel Economy";
                case 13:
                    return "Idle Time";
                case 15:
                    return "Vehicle Idle Fuel Used";
                case 16:
                    return "Distance";
                case 53:
                    return "Vehicle Speed";
                case 54:
                    return "Engine RPM";
                case 55:
                    return "Coolant Temperature";
                case 56:
                    return "Oil Temperature";
                case 63:
                    return "PTO Fuel Used";
                case 64:
                    return "PTO Hours";
                case 71:
                    return "DPF Used";
                case 72:
                    return "DPF Fuel Used";
                case 75:
                    return "Ignition Voltage";
                case 76:
                    return "Battery Voltage";
                case 77:
                    return "Coolant Level";
                case 78:
                    return "DPF Number of Active Regens";
                case 80:
                    return "DPF Active Regen Time";
                case 82:
                    return "MIL Status";
                case 137:
                    return "Brake Switch";
                case 141:
                    return "Fuel Used";
                case 145:
                    return "Cruise Fuel Used";
                case 184:
                    return "Cruise";
                case 701:
                    return "Engine Rated RPM";
                case 727:
                    return "Input Shaft Speed";
                case 728:
                    return "Output Shaft Speed";
                case 910:
                    return "Engine Intake Air Temperature";
                case 924:
                    return "Exhaust Temperature 1";
                case 925:
                    return "DPF Intake Temperature";
                case 926:
                    return "Exhaust Temperature 2";
                case 928:
                    return "Exhaust Temperature 3";
                case 929:
                    return "DPF Outlet Temperature";
                case 954:
                    return "Oil Temperature";
                case 1202:
                    return "Engine Intake Air Pressure";
                case 1207:
                    return "Oil Pressure";
                case 1212:
                    return "Barometric Pressure";
                case 1237:
                    return "DPF Differential Pressure";
                case 1242:
                    return "Primary Pressure";
                case 1243:
                    return "Secondary Pressure";
                case 1401:
                    return "Throttle Position";
                case 1421:
                    return "Oil Level";
                case 1490:
                    return "Fuel Level";
                case 1507:
                    return "Oil Level";
                case 1508:
                    return "Oil Life Remaining";
                case 1703:
                    return "Distance";
                case 1804:
                    return "Fuel Used";
                case 1901:
                    return "Hours";
                case 2001:
                    return "Average Fuel Rate";
                case 2200:
                    return "Rated Horsepower";
                case 3253:
                    return "Range Attained";
                case 3275:
                    return "Range Selected";
                case 3400:
                    return "DPF Active Regen Inhibited Status";
                case 3401:
                    return "DPF Active Regen Inhibited Due to Inhibit Switch";
                case 3503:
                    return "DPF Status";
                case 3512:
                    return "Engine Operating State";
                case 3727:
                    return "DPF Number of Inhibited Active Regen";
                case 3728:
                    return "DPF Number of Manual Active Regen";
                case 5321:
                    return "Service Indicator";
                case 5509:
                    return "DPF Regen Inhibit Switch";
                case 5510:
                    return "DPF Regen Force Switch";
                case 5519:
                    return "Regen Status";
                case 5601:
                    return "Clutch Switch";
                default:
                    // Unlisted UDIs return null rather than a placeholder text, so callers need
                    // their own fallback.
                    return null;
            }
        }

        /// <summary>
        /// Gets the readable value of the the datapoint.
        /// </summary>
        /// <param name="datapoint">The datapoint.</param>
        /// <returns>The readable value of the datapoint.</returns>
        public string GetFriendlyDatapointValue(IXvdsDatapoint datapoint)
        {
            // Null or empty values give null, as an unlisted UDI does in the description lookup.
            if (string.IsNullOrEmpty(datapoint.Value))
            {
                return null;
            }

            double value;
            // double.TryParse without a provider uses the current culture, so whether text counts
            // as numeric depends on the device locale. Under a culture with a dot decimal
            // separator, 12.5 parses and returns ValueWithUnit, SUB-SYSTEM ERROR returns Error,
            // and On is returned unchanged.
            if (!double.TryParse(datapoint.Value, out value))
            {
                if (string.Compare(datapoint.Value, "Sub-System Error", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return "Error";
                }

                return datapoint.Value;
            }

            // Units are shown only for values that parse as numbers.
            return datapoint.ValueWithUnit;
        }

        /// <summary>
        /// Gets the module model.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The module model.</returns>
        public ModuleModel GetModuleModel(IXvdsModule module)
        {
            // Each property is set only when its datapoint exists and reports a valid value after
            // refresh; otherwise it keeps whatever ModuleModel gives it.
            var moduleModel = new ModuleModel(module);

            var datapoint = module.GetDatapoint(Udi.EngineModelCode);
            if (datapoint != null)
            {
                // Update the datapoint value.
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                if (datapoint.IsValidValue)
                {
                    moduleModel.Model = datapoint.Value;
                }
            }

            // The value read under EngineModeNumber is stored as SerialNumber.
            datapoint = module.GetDatapoint(Udi.EngineModeNumber);
            if (datapoint != null)
            {
                // Update the datapoint value.
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                if (datapoint.IsValidValue)
                {
                    moduleModel.SerialNumber = datapoint.Value;
                }
            }

            return moduleModel;
        }

        /// <summary>
        /// Gets the datapoints with values for the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>The datapoints for the category.</returns>
        public List<IXvdsDatapoint> GetCategoryDatapointsWithValues(IXvdsCategory category)
        {
            // The list is built once, so the same instances are subscribed, unsubscribed and
            // returned.
            var datapointsForReturn = category.GetDatapoints(DatapointAttributes.ValueWithUnits, true, true).ToList();

            // The handler only logs; it is attached before subscribing so that values arriving
            // during the window are logged.
            category.Module.DatapointReceived += Module_DatapointReceived;
            log.WriteLine("ModuleService.GetCategoryDatapointsWithValues: Subscribing datapoints");
            category.Module.SubscribeDatapoints(datapointsForReturn);

            // DLPR-6605 Subscribe to datapoints for 1 second.
            Task.Delay(1000).Wait();

            // Runs after the one-second window, during which Wait blocks the calling thread; the
            // handler is detached first and the datapoints are unsubscribed after it.
            category.Module.DatapointReceived -= Module_DatapointReceived;
            log.WriteLine("ModuleService.GetCategoryDatapointsWithValues: Unsubscribing datapoints");
            category.Module.UnsubscribeDatapoints(datapointsForReturn);

            // The returned datapoints are the objects that were subscribed; this method does not
            // copy or refresh them itself.
            return datapointsForReturn;
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Logs the long description and the value with unit of each received datapoint and
            // changes no state.
            log.WriteLine($"ModuleService.Module_DatapointReceived: {e.Datapoint.LongDescription}, Value={e.Datapoint.ValueWithUnit}");
        }

        private void Module_FaultCodeReceived(object sender, FaultCodeReceivedEventArgs e)
        {
            // Ends the first wait in GetFaultCodes; the event stays set until the next call resets
            // it.
            faultReceivedEvent.Set();
            // faultTimer is null outside a GetFaultCodes call, so a fault code that arrives then
            // skips the timer.
            faultTimer?.Reset();
        }

        private void XvdsClient_ConnectionStatusReceived(object sender, ConnectionStatusReceivedEventArgs e)
        {
            // All returns true for an empty Modules collection, so an empty list also clears the
            // record; any single module not reporting VehicleDisconnected keeps it.
            if (xvdsClient.Modules.All(o => o.ConnectionStatus == ConnectionStatus.VehicleDisconnected))
            {
                // This lock matches the one taken when handles are added in
                // XvdsClient_GeneralMessageReceived.
                lock (this)
                {
                    log.WriteLine($"All modules disconnected. Clearing list of modules whose fault request has completed.");
                    modulesWithFaultRequestCompleted.Clear();
                }
            }
        }

        private void XvdsClient_GeneralMessageReceived(object sender, GeneralMessageReceivedEventArgs e)
        {
            // An exact, case-sensitive match on the message text; other general messages are
            // ignored.
            if (string.Compare(e.Message, "FAULT_REQUEST_COMPLETE", StringComparison.Ordinal) == 0)
            {
                lock (this)
                {
                    // The Contains check keeps each handle once, so repeated completion messages
                    // for a module do not grow the list.
                    if (!modulesWithFaultRequestCompleted.Contains(e.Module.Handle))
                    {
                        log.WriteLine($"Adding module '{e.Module.Handle}' to the list of modules whose fault request has completed.");
                        modulesWithFaultRequestCompleted.Add(e.Module.Handle);
                    }
                }

                // Set for a completion from any module, so a GetFaultCodes call waiting on one
                // module also wakes when another module's request completes.
                faultRequestCompleteEvent.Set();
            }
        }

        private void OnFaultTimerElapsed(object sender, ElapsedEventArgs e)
        {
            log.WriteLine("ModuleService.OnFaultTimerElapsed");
            // The only place faultResetEvent is set; this releases the final wait in
            // GetFaultCodes.
            faultResetEvent.Set();
        }

        private void UserPreferences_Saved(object sender, EventArgs e)
        {
            // UseMetricUnits true gives Metric, and false gives English.
            var unitType = userPreferences.UseMetricUnits ? UnitType.Metric : UnitType.English;
            SetUnitTypeOfAllModules(unitType);
        }

        private void SetUnitTypeOfAllModules(UnitType unitType)
        {
            // The lock is taken on the Modules object itself and excludes only other code that
            // locks that same object.
            lock (xvdsClient.Modules)
            {
                foreach(IXvdsModule module in xvdsClient.Modules)
                {
                    // Every module gets the same unit type, overwriting any unit setting a module
                    // had before.
                    module.UnitType = unitType;
                }
            }
        }
    }
}
