/*
 * Represents one diagnostic module of the Xvds API and, through Children, the tree of nested
 * modules built from an AutoIdItem tree. Register obtains a handle from the client's Api, adds
 * this module to the client's handle-keyed module table and then registers each child, rolling the
 * whole tree back if a critical child fails. Most other calls pass that handle to an Api function,
 * so they only do useful work after a successful Register. UpdateModuleInformation fills the
 * capabilities, group lists and vehicleCount; GetCategories and SubscribeFaultCodeGroups loop up
 * to vehicleCount and find nothing before it has run. Unregister cancels subscriptions, clears the
 * caches, removes the module from the client table, resets the handle and cascades to the
 * children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Dorvodor.Xvds
{
    public class XvdsModule : IXvdsModule
    {
        /// <summary>
        /// Registered tests handle &gt; 0, so a module holding this value counts as unregistered;
        /// Unregister writes it back after a successful Api unregister.
        /// </summary>
        public const int InvalidHandle = 0;

        /// <summary>
        /// Source descriptor for the module: supplies the bus settings sent at Register, the parent
        /// and family data used by ClearFaultCodes, and the Channel mixed into GetHashCode.
        /// </summary>
        private readonly AutoIdItem autoIdItem;

        private readonly int moduleId;
        private readonly int ecuId;

        /// <summary>
        /// Set from the Api on a successful Register and reset in Unregister; nearly every Api call
        /// in the class passes it, and it is also the key of this module in the client's module
        /// table.
        /// </summary>
        private int handle;
        /// <summary>
        /// Stays zero until UpdateModuleInformation reads it from the Api, so the vehicle loops in
        /// GetCategories and SubscribeFaultCodeGroups run zero times before that.
        /// </summary>
        private int vehicleCount;

        private bool canClearAllFaults;
        private bool runningIoCommand;
        private bool needsGuiSupport;

        private string applicationName;
        private string language;
        private string name;
        private string rp1210Name;
        private string shortName;

        /// <summary>
        /// Raw Api code of the last Register attempt; Unregister sets it back to the success code.
        /// </summary>
        private int registrationResult;

        private IXvdsCategory selectedCategory;

        private IXvdsClient xvdsClient;

        /// <summary>
        /// Written only when the GetFaultClearingCapabilities command succeeds with a positive
        /// value; otherwise it keeps its previous value.
        /// </summary>
        private FaultClearingSupport faultClearingSupport;

        private ConnectionStatus connectionStatus = ConnectionStatus.VehicleDisconnected;

        /// <summary>
        /// Both group lists are cleared and refilled by each UpdateModuleInformation call; the
        /// properties hand out these live lists.
        /// </summary>
        private List<int> eventGroups = new List<int>();

        private List<int> extendedFaultInfoGroups = new List<int>();

        /// <summary>
        /// Each entry keeps the cookie returned by WI_SetFaultNotify, which
        /// UnsubscribeFaultCodeGroups needs to cancel that notification.
        /// </summary>
        private List<FaultCodeGroup> listFaultCodeGroups = new List<FaultCodeGroup>();

        /// <summary>
        /// Guarded by locking the list itself; ClearFaultCodes prunes it and Unregister empties it.
        /// </summary>
        private List<IXvdsFaultCode> listFaultCodes = new List<IXvdsFaultCode>();

        /// <summary>
        /// Holds each datapoint at most once; the subscribe and unsubscribe methods check it before
        /// calling the Api so ids already subscribed are not sent again.
        /// </summary>
        private List<IXvdsDatapoint> listSubscribedDatapoints = new List<IXvdsDatapoint>();

        private Protocol protocol = Protocol.None;

        private UnitType unitType = UnitType.English;

        /// <summary>
        /// Builds the whole module tree up front: each AutoIdItem child becomes a nested XvdsModule
        /// sharing the same client. Language is copied once from the client here, so a later change
        /// on the client does not reach existing modules.
        /// </summary>
        internal XvdsModule(IXvdsClient xvdsClient, AutoIdItem autoIdItem)
        {
            // Children must exist before the loop below adds the nested modules to it.
            Children = new List<IXvdsModule>();
            this.xvdsClient = xvdsClient;
            this.autoIdItem = autoIdItem;

            applicationName = autoIdItem.ApplicationName;
            ecuId = autoIdItem.EcuId;
            moduleId = autoIdItem.ModuleId;
            name = autoIdItem.EcuLongName;
            protocol = autoIdItem.Protocol;
            shortName = autoIdItem.EcuShortName;
            language = this.xvdsClient.Language;

            // nested modules
            foreach (var child in autoIdItem.Children)
                Children.Add(new XvdsModule(xvdsClient, child));
        }

        /// <summary>
        /// These events are raised through the internal On* methods; connection and unit changes
        /// are also raised on the client.
        /// </summary>
        public event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;
        public event DataInputMessageReceivedEventHandler DataInputMessageReceived;
        public event DatapointReceivedEventHandler DatapointReceived;
        public event FaultCodeReceivedEventHandler FaultCodeReceived;
        public event FaultInformationReceivedEventHandler FaultInformationReceived;
        public event GaugeMessageReceivedEventHandler GaugeMessageReceived;
        public event GeneralMessageReceivedEventHandler GeneralMessageReceived;
        public event UnitTypeChangedEventHandler UnitTypeChanged;

        public AutoIdItem AutoIdItem
        {
            get { return autoIdItem; }
        }

        public string ApplicationName
        {
            get { return applicationName; }
        }

        public bool CanClearAllFaults
        {
            get
            {
                return canClearAllFaults;
            }
        }

        public ConnectionStatus ConnectionStatus
        {
            get
            {
                return connectionStatus;
            }
            internal set
            {
                connectionStatus = value;
            }
        }

        public int EcuId
        {
            get { return ecuId; }
        }

        public IList<int> EventGroups
        {
            get { return eventGroups; }
        }

        public IList<int> ExtendedFaultInfoGroups
        {
            get { return extendedFaultInfoGroups; }
        }

        public IList<IXvdsModule> Children { get; private set; }

        public FaultClearingSupport FaultClearingSupport
        {
            get { return faultClearingSupport; }
        }

        /// <summary>
        /// Hands out the internal list itself, not a copy, so callers see later additions and
        /// removals.
        /// </summary>
        public IList<IXvdsFaultCode> FaultCodes
        {
            get
            {
                lock (listFaultCodes)
                    return listFaultCodes;
            }
        }

        public string Language
        {
            get { return language; }
        }

        public int Handle
        {
            get { return handle; }
        }

        public bool Initialized { get; private set; }

        public int ModuleId
        {
            get { return moduleId; }
        }

        public string Name
        {
            get { return name; }
            // Replaces the long name taken from the AutoIdItem; the change is not passed on to
            // children.
            set { name = value; }
        }

        public bool NeedsGuiSupport
        {
            get { return needsGuiSupport; }
        }

        public Protocol Protocol
        {
            get { return protocol; }
        }

        public bool Registered
        {
            get { return handle > 0; }
        }

        public int RegistrationResult
        {
            get { return registrationResult; }
        }

        /// <summary>
        /// The setter cascades to every descendant. Register passes this value to both Api register
        /// calls, so it must be set before Register to take effect.
        /// </summary>
        public string Rp1210Name
        {
            get { return rp1210Name; }
            set
            {
                rp1210Name = value;

                foreach (var child in Children)
                    child.Rp1210Name = value;
            }
        }

        public bool RunningIOCommand
        {
            get { return runningIoCommand; }
        }

        public IXvdsCategory SelectedCategory
        {
            get { return selectedCategory; }
        }

        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; }
        }

        public IList<IXvdsDatapoint> SubscribedDatapoints
        {
            get { return listSubscribedDatapoints; }
        }

        /// <summary>
        /// The new unit is validated and skipped when unchanged; the Api must accept it before the
        /// field changes, so on Api failure the old unit stays and no event fires. Order after
        /// acceptance: client event, module event, then each child repeats the Api call with its
        /// own handle.
        /// </summary>
        public UnitType UnitType
        {
            get { return unitType; }
            set
            {
                if (!Enum.IsDefined(typeof(UnitType), value))
                    throw new ArgumentOutOfRangeException("unitType");
                if (value == unitType)
                    return; // no change

                // we actually have to notify the API assembly
                if (xvdsClient.Api.WI_ChangeUnit(handle, value) != XvdsError.xvdsSuccess)
                    return;

                unitType = value;

                // raise the event
                var e = new UnitTypeChangedEventArgs(this, unitType);
                ((XvdsClient)xvdsClient).OnUnitTypeChanged(e);
                OnUnitTypeChanged(e);

                // update the nested modules' units as well
                foreach (var child in Children)
                    child.UnitType = value;
            }
        }

        public int VehicleCount
        {
            get { return vehicleCount; }
        }

        /// <summary>
        /// Asks the Api to clear the controller's faults, then prunes the local cache. Cached codes
        /// are removed when their module is top level (ParentModuleId 0) or is a direct child of
        /// this module in the same family; e.g. with moduleId 5 and FamilyIndex 1, a code from a
        /// module with parent 5 and family 1 is removed, one with parent 5 and family 2 stays.
        /// </summary>
        public bool ClearFaultCodes()
        {
            if (xvdsClient.Api.WI_ClearControllerFaultCodes(handle, String.Empty, true) != XvdsError.xvdsSuccess)
                return false;

            lock (listFaultCodes)
            {
                // Walks backwards so RemoveAt does not shift the indexes of entries not yet
                // visited.
                for (int i = listFaultCodes.Count - 1; i >= 0; i--)
                {
                    var faultCode = listFaultCodes[i];

                    if (faultCode.Module.AutoIdItem.ParentModuleId == 0)
                    {
                        listFaultCodes.RemoveAt(i);
                    }
                    else if ((faultCode.Module.AutoIdItem.ParentModuleId == moduleId) &&
                        (faultCode.Module.AutoIdItem.FamilyIndex == AutoIdItem.FamilyIndex))
                    {
                        listFaultCodes.RemoveAt(i);
                    }
                }
            }

            return true;
        }

        public IXvdsCategory CreateCategory(string name, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType categoryType)
        {
            // Only wraps the values; no Api call is made here.
            return new XvdsCategory(this, xvdsClient.Api, name, symbolicName, vehicleIndex, categoryIndex, categoryId, categoryType);
        }

        public IXvdsDatapoint CreateDatapoint(uint id)
        {
            return new XvdsDatapoint(this, xvdsClient.Api, id);
        }

        /// <summary>
        /// Delegates to the == operator, which compares the hash codes built from moduleId, ecuId
        /// and channel.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var module = obj as XvdsModule;
            return module != null && module == this;
        }

        public bool Equals(XvdsModule module)
        {
            if (module == null)
                return false;
            return module == this;
        }

        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType)
        {
            return GetCategories(categoryType, true);
        }

        /// <summary>
        /// Walks every vehicle and every category index of it, keeping categories of the requested
        /// type that pass the visibility filter. Any failing Api call silently skips that vehicle
        /// or category instead of aborting. E.g. vehicleCount 2 with 3 and 1 categories gives up to
        /// 4 entries.
        /// </summary>
        public IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType, bool visibleOnly)
        {
            short count;
            bool visibility;
            string symbolicName;
            XvdsCategoryType type;
            var buffer = new StringBuilder(256);
            var list = new List<IXvdsCategory>();

            // Rejects values outside the enum before any Api work.
            if (!Enum.IsDefined(typeof(XvdsCategoryType), categoryType))
                throw new ArgumentOutOfRangeException("categoryType");

            for (short vehicleIndex = 0; vehicleIndex < vehicleCount; vehicleIndex++)
            {
                if (xvdsClient.Api.WI_GetCategoryCount(handle, vehicleIndex, out count) == XvdsError.xvdsSuccess)
                {
                    for (short categoryIndex = 0; categoryIndex < count; categoryIndex++)
                    {
                        if (xvdsClient.Api.WI_GetCategoryType(handle, vehicleIndex, categoryIndex, out type) == XvdsError.xvdsSuccess)
                        {
                            if (type == categoryType &&
                                xvdsClient.Api.WI_GetCategoryVisibility(handle, vehicleIndex, categoryIndex, out visibility) == XvdsError.xvdsSuccess)
                            {
                                // With visibleOnly false every matching category is kept; with
                                // true only those the Api reports as visible.
                                if (visibility || !visibleOnly)
                                {
                                    if (xvdsClient.Api.WI_GetCategoryBinInfo(
                                        handle, vehicleIndex, categoryIndex, DescriptionType.Long, buffer, (short)buffer.Capacity, out symbolicName, 256) == XvdsError.xvdsSuccess)
                                    {
                                        // Categories found by index get id -1, as their numeric id
                                        // is not read here.
                                        var category = CreateCategory(buffer.ToString(), symbolicName, vehicleIndex, categoryIndex, -1, type);
                                        list.Add(category);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Looks the category up on vehicle 0 by id; categoryId is narrowed to short for the call.
        /// Returns null when the Api reports failure, otherwise a category with index -1.
        /// </summary>
        public IXvdsCategory GetCategoryById(int categoryId)
        {
            string symbolicName;
            var buffer = new StringBuilder(256);
            var type = XvdsCategoryType.None;

            if (xvdsClient.Api.WI_GetCategoryBinInfoByID(
                handle, 0, (short)categoryId, ref type, DescriptionType.Long, buffer, (short)buffer.Capacity, out symbolicName, 256) != XvdsError.xvdsSuccess)
                return null;

            return new XvdsCategory(this, xvdsClient.Api, buffer.ToString(), symbolicName, 0, -1, categoryId, type);
        }

        /// <summary>
        /// Combines module id, ECU id and channel into one value; a module without AutoIdItem uses
        /// channel 0. E.g. moduleId 3, ecuId 0x10, channel 1 gives 0x30000 ^ 0x1000 ^ 1 = 0x31001.
        /// </summary>
        public override int GetHashCode()
        {
            int channel;

            if (autoIdItem == null)
                channel = 0;
            else
                channel = autoIdItem.Channel;

            return (moduleId << 16) ^ (ecuId << 8) ^ channel;
        }

        public IXvdsDatapoint GetDatapoint(Udi udi)
        {
            return GetDatapoint((int)udi);
        }

        /// <summary>
        /// Translates one UDI into a datapoint id through a one-element list; the Api updates
        /// datapointCount. Returns null on Api failure or when the id comes back as 0, which means
        /// no mapping.
        /// </summary>
        public IXvdsDatapoint GetDatapoint(int udi)
        {
            var udis = new int[] { udi };
            var datapointIds = new UInt32[udis.Length];
            uint datapointCount = (UInt32)(datapointIds.Length);

            // translate UDI into a VDS ID
            if (xvdsClient.Api.WI_GetVdsIdsFromUdiList(handle, udis, (uint)udis.Length, datapointIds,
                ref datapointCount) != XvdsError.xvdsSuccess)
                return null;

            if (datapointCount > 0 && datapointIds[0] != 0)
                return CreateDatapoint(datapointIds[0]);
            return null;
        }

        /// <summary>
        /// Converts the enum values to their integer form and delegates.
        /// </summary>
        public IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis)
        {
            if (udis == null)
                throw new ArgumentNullException("ids");

            var u = new int[udis.Count];

            for (int i = 0; i < udis.Count; i++)
                u[i] = (int)udis[i];

            return GetDatapoints(u);
        }

        /// <summary>
        /// Returns one entry per input UDI in input order, with null where the Api returned id 0,
        /// so result indexes line up with the input. On Api failure the list is empty instead.
        /// </summary>
        public IList<IXvdsDatapoint> GetDatapoints(IList<int> udis)
        {
            if (udis == null)
                throw new ArgumentNullException("ids");

            var list = new List<IXvdsDatapoint>();
            var udiArray = new List<int>(udis).ToArray();
            var datapointIds = new UInt32[udis.Count];
            uint datapointCount = (UInt32)(datapointIds.Length);

            // translate UDI into a VDS ID
            if (xvdsClient.Api.WI_GetVdsIdsFromUdiList(handle, udiArray, (uint)udis.Count, datapointIds,
                ref datapointCount) != XvdsError.xvdsSuccess)
                return list;

            // Loops over the full id array rather than the count written back by the Api.
            for (int i = 0; i < datapointIds.Length; i++)
            {
                var id = datapointIds[i];
                IXvdsDatapoint datapoint = null;

                if (id != 0)
                    datapoint = CreateDatapoint(id);

                list.Add(datapoint);
            }

            return list;
        }

        public int GetFaultCodeCount()
        {
            short count = 0;
            // The Api result code is not checked; the method returns whatever count the Api wrote.
            xvdsClient.Api.WI_GetReceivedFaultCodeCount(handle, out count);
            return count;
        }

        public bool Register()
        {
            // Registers with no RP1210 device, no discovery string and product 0.
            return Register(0, null, 0);
        }

        /// <summary>
        /// Registers this module and then its children. Success stores the handle, adds the module
        /// to the client table and raises a connected status; a failed critical child rolls the
        /// whole tree back and returns false.
        /// </summary>
        public bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId = 0)
        {
            var info = new XvdsModuleInformation()
            {
                BusSpeed = this.AutoIdItem.BusSpeed,
                Channel = this.AutoIdItem.Channel,
                EcuAddress = this.AutoIdItem.EcuId,
                ModuleId = moduleId,
                Protocol = (short)this.AutoIdItem.Protocol,
                CanHeaderType = this.AutoIdItem.CanHeaderType,
                Rp1210DeviceId = rp1210DeviceId,
                Rp1210DiscoveryString = rp1210DiscoveryString,
                ReceivedMake = this.AutoIdItem.ReceivedMake,
                ReceivedModel = this.AutoIdItem.ReceivedModel,
                ReceivedSerialNumber = this.AutoIdItem.ReceivedSerialNumber,
                ProductId = productId
            };

            int moduleHandle;
            // The module-info call is tried first; only a MessageNotFormatted reply falls back to
            // the older call, which takes the ECU id as an invariant-culture string.
            registrationResult = xvdsClient.Api.WI_RegisterWithModuleInfo(out moduleHandle, moduleId, language, Rp1210Name, info.Data);
            if (registrationResult == (int)XvdsError.MessageNotFormatted)
            {
                registrationResult = xvdsClient.Api.WI_RegisterModuleEx(out moduleHandle, moduleId, language, ecuId.ToString(CultureInfo.InvariantCulture), Rp1210Name);
                if (registrationResult != (int)XvdsError.xvdsSuccess)
                    return false;
            }
            else if (registrationResult != (int)XvdsError.xvdsSuccess)
            {
                return false; // registration failed
            }

            // else it was ok to proceed
            if (registrationResult == (int)XvdsError.xvdsSuccess)
            {
                // Stored before the table insert below, because the handle is the key of that
                // table.
                handle = moduleHandle;

                var client = (XvdsClient)xvdsClient;

                lock (client.listModules)
                    client.listModules.Add(handle, this);

                // update current connection status
                connectionStatus = ConnectionStatus.VehicleConnected;

                // raise the event
                client.OnConnectionStatusReceived(new ConnectionStatusReceivedEventArgs(this, connectionStatus));

                // also register the nested modules and unregister if at least one critical module failed
                var criticalModuleErrors = false;

                // Non-critical children that fail are ignored; the first critical failure stops
                // registering the remaining children.
                foreach (var child in Children)
                {
                    // if a non-critical module fails we just ignore it otherwise we will have to abort the whole operation
                    if ((!child.Register(rp1210DeviceId, rp1210DiscoveryString, productId)) && (child.AutoIdItem.IsCritical))
                    {
                        criticalModuleErrors = true;
                        break;
                    }
                }

                // Rolls back the children that did register, then this module, which also raises a
                // disconnected status.
                if (criticalModuleErrors)
                {
                    // Rolls back children that did register, then this module itself.
                    foreach (var child in Children)
                    {
                        if (child.Registered)
                            child.Unregister();
                    }

                    Unregister();
                }

                return !criticalModuleErrors;
            }

            return false;
        }

        /// <summary>
        /// Selection and subscriptions are cancelled first, while the handle is still valid. If the
        /// Api unregister fails the method returns false and keeps the handle; otherwise the caches
        /// are cleared, the module leaves the client table, the handle is reset and the children
        /// are unregistered.
        /// </summary>
        public bool Unregister()
        {
            selectedCategory = null;

            UnsubscribeFaultCodeGroups();
            UnsubscribeDatapoints();

            if (xvdsClient.Api.WI_UnregisterModule(handle) != XvdsError.xvdsSuccess)
                return false;

            // unregister goes through, clear caches

            lock (listFaultCodeGroups)
                listFaultCodeGroups.Clear();
            lock (listFaultCodes)
                listFaultCodes.Clear();
            lock (listSubscribedDatapoints)
                listSubscribedDatapoints.Clear();

            // The table entry is removed before the handle is reset, because the old handle is its
            // key.
            var c = (XvdsClient)xvdsClient;
            lock (c.listModules)
                c.listModules.Remove(handle);

            handle = XvdsModule.InvalidHandle;
            registrationResult = (int)XvdsError.xvdsSuccess;
            Initialized = false;

            // The status event fires only on an actual change to disconnected, so repeated calls
            // do not repeat it.
            if (connectionStatus != ConnectionStatus.VehicleDisconnected)
            {
                connectionStatus = ConnectionStatus.VehicleDisconnected;
                c.OnConnectionStatusReceived(new ConnectionStatusReceivedEventArgs(this, connectionStatus));
            }

            foreach (var child in Children)
                child.Unregister();

            // True here, since the handle was just reset to InvalidHandle.
            return !Registered;
        }

        /// <summary>
        /// All overloads funnel into the five-argument int version; missing text or raw buffers
        /// become null and an unused result defaults to false.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult)
        {
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult)
        {
            return RunVehicleAppCommand(command, null, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[] ioParamRaw)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, null, ioParamRaw, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref bool ioResult)
        {
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref int ioResult)
        {
            return RunVehicleAppCommand(command, ioParam, null, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw)
        {
            bool ioResult = false;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref bool ioResult)
        {
            // Size is taken from the raw array, or 0 without one; the final overload sets it again
            // from the array length.
            short ioParamRawSize = ioParamRaw != null ? (short)ioParamRaw.Length : (short)0;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref ioResult);
        }

        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref int ioResult)
        {
            short ioParamRawSize = ioParamRaw != null ? (short)ioParamRaw.Length : (short)0;
            return RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref ioResult);
        }

        /// <summary>
        /// Runs the int version and converts its result: 0 gives false, any other value (e.g. 2)
        /// gives true.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref bool ioResult)
        {
            int numericIoResult = 0;
            XvdsResult result = RunVehicleAppCommand(command, ioParam, ioParamRaw, ref ioParamRawSize, ref numericIoResult);
            ioResult = Convert.ToBoolean(numericIoResult);
            return result;
        }

        /// <summary>
        /// runningIoCommand is true only for the duration of the Api call. The text size sent is
        /// the StringBuilder capacity, the raw size is reset from the array length whatever the
        /// caller passed, and both are passed by reference to the Api.
        /// </summary>
        public XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref int ioResult)
        {
            this.runningIoCommand = true;

            short ioParamSize = (ioParam != null) ? (short)ioParam.Capacity : (short)0;
            ioParamRawSize = (ioParamRaw != null) ? (short)ioParamRaw.Length : (short)0;

            short result = xvdsClient.Api.WI_RunVehicleAppCommand(handle, command, ioParam, ref ioParamSize, ioParamRaw, ref ioParamRawSize, ref ioResult);

            this.runningIoCommand = false;
            return (XvdsResult)result;
        }

        /// <summary>
        /// A null category throws ArgumentNullException and a category of another module throws
        /// InvalidOperationException. The Api is told the symbolic name, and the selection is
        /// stored only when it reports success.
        /// </summary>
        public bool SelectCategory(IXvdsCategory category)
        {
            if (category == null)
                throw new ArgumentNullException();
            if ((XvdsModule)category.Module != this)
                throw new InvalidOperationException();

            var result = (XvdsError)xvdsClient.Api.WI_CategorySelectionNotify(handle, category.SymbolicName);

            if (result == XvdsError.xvdsSuccess)
                selectedCategory = category;

            return result == XvdsError.xvdsSuccess;
        }

        public bool SendMessageResponse(short selection, string data)
        {
            // Passes the user's selection and text for a message back to the Api; true only on
            // success.
            if (xvdsClient.Api.WI_SendUIMsgResp(handle, selection, data) != XvdsError.xvdsSuccess)
                return false;
            return true;
        }

        public bool SetAbortFlag(bool abort)
        {
            // Passes the abort flag to the Api; true only on success.
            if (xvdsClient.Api.WI_SetAbort(handle, abort) != XvdsError.xvdsSuccess)
                return false;
            return true;
        }

        /// <summary>
        /// The command result is ignored, so Initialized becomes true even if the query failed;
        /// Unregister sets it back to false.
        /// </summary>
        public void StartVehicleApplicationQueryThread()
        {
            RunVehicleAppCommand(VehicleAppCommand.RunAppQuery);
            Initialized = true;
        }

        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints)
        {
            return SubscribeDatapoints(datapoints, false);
        }

        /// <summary>
        /// Null throws and an empty list returns true at once. Every datapoint must belong to this
        /// module, checked before any Api call; ids already subscribed are skipped. The rest go to
        /// the Api in one batch for changed-value notices, and only on success are they added.
        /// </summary>
        public bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue)
        {
            var datapointIds = new List<UInt32>();
            var datapointsToAdd = new List<IXvdsDatapoint>();

            if (datapoints == null)
                throw new ArgumentNullException("datapoints");

            if (datapoints.Count == 0)
                return true; // don't subscribe to an empty list of datapoints

            foreach (var d in datapoints)
            {
                if ((XvdsModule)d.Module != this)
                    throw new ArgumentException("The datapoint doesn't belong to the module.");

                if (!listSubscribedDatapoints.Contains(d))
                {
                    datapointIds.Add(d.Id);
                    datapointsToAdd.Add(d);
                }
            }

            if (datapointIds.Count == 0)
                return true; // all elements are already subscribed to, no need to try

            var result = xvdsClient.Api.WI_SubscribeForDPNotifications(handle, datapointIds.ToArray(), (short)datapointIds.Count,
                NotificationType.ChangedValue, false, notifyCurrentValue);

            if (result != XvdsError.xvdsSuccess)
                return false;

            lock (listSubscribedDatapoints)
            {
                foreach (var d in datapointsToAdd)
                {
                    // Checked again under the lock so a datapoint added meanwhile is not listed
                    // twice.
                    if (!listSubscribedDatapoints.Contains(d))
                        listSubscribedDatapoints.Add(d);
                }
            }

            return true;
        }

        public bool UnsubscribeDatapoints()
        {
            // Passes the live subscribed list itself, which is why the overload collects the
            // matches first and removes them only after the Api call.
            return UnsubscribeDatapoints(SubscribedDatapoints);
        }

        public bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints)
        {
            var datapointIds = new List<uint>();
            var datapointsToSubtract = new List<IXvdsDatapoint>();

            if (datapoints == null)
                throw new ArgumentNullException("datapoints");

            if (datapoints.Count == 0)
                return true; // don't unsubscribe anything

            // The lock spans the Api call, so the list cannot change between picking the ids and
            // removing them.
            lock (listSubscribedDatapoints)
            {
                foreach (var d in datapoints)
                {
                    if ((XvdsModule)d.Module != this)
                        throw new ArgumentException("The datapoint doesn't belong to the module.");

                    if (listSubscribedDatapoints.Contains(d))
                    {
                        datapointIds.Add(d.Id);
                        datapointsToSubtract.Add(d);
                    }
                }

                if (datapointIds.Count == 0)
                    return true; // no datapoint is actually present in the list

                if (xvdsClient.Api.WI_ClearDPNotifyEx(handle, datapointIds.ToArray(), (short)datapointIds.Count) != XvdsError.xvdsSuccess)
                    return false;

                foreach (var d in datapointsToSubtract)
                    listSubscribedDatapoints.Remove(d);

                return true;
            }
        }

        /// <summary>
        /// Walks vehicles, their components and each component's fault groups, asking the Api for a
        /// changed-value notice per group and storing the group id with its cookie. The Api result
        /// codes are not checked. Contains relies on FaultCodeGroup's own equality to avoid
        /// duplicates.
        /// </summary>
        public void SubscribeFaultCodeGroups()
        {
            short componentCount, groupCount;
            UInt32 groupId;
            int cookie;
            string symbolicName;

            var buffer = new StringBuilder(256);

            lock (listFaultCodeGroups)
            {
                for (short vehicleIndex = 0; vehicleIndex < vehicleCount; vehicleIndex++)
                {
                    xvdsClient.Api.WI_GetComponentCount(handle, vehicleIndex, out componentCount);

                    for (short componentIndex = 0; componentIndex < componentCount; componentIndex++)
                    {
                        xvdsClient.Api.WI_GetFaultGroupCount(handle, vehicleIndex, componentIndex, out groupCount);

                        for (short groupIndex = 0; groupIndex < groupCount; groupIndex++)
                        {
                            xvdsClient.Api.WI_GetFaultGroupBinInfo(
                                handle, vehicleIndex, componentIndex, groupIndex, DescriptionType.Long, out groupId, buffer, (short)buffer.Capacity, out symbolicName, 256);

                            xvdsClient.Api.WI_SetFaultNotify(handle, groupId, NotificationType.ChangedValue, false, out cookie);

                            var faultCodeGroup = new FaultCodeGroup(groupId, cookie);
                            if (!listFaultCodeGroups.Contains(faultCodeGroup))
                                listFaultCodeGroups.Add(faultCodeGroup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt is safe while iterating; a group whose notice fails to clear
        /// stays listed, so a later call tries it again.
        /// </summary>
        public void UnsubscribeFaultCodeGroups()
        {
            lock (listFaultCodeGroups)
            {
                for (int i = listFaultCodeGroups.Count - 1; i >= 0; i--)
                {
                    var faultCodeGroup = listFaultCodeGroups[i];

                    if (xvdsClient.Api.WI_ClearFaultNotify(faultCodeGroup.Cookie) == XvdsError.xvdsSuccess)
                        listFaultCodeGroups.RemoveAt(i);
                }
            }
        }

        public override string ToString()
        {
            // Shows the handle so registered and unregistered instances can be told apart in logs.
            return string.Format("{0}: Handle = {1}, ModuleId = {2}, EcuId = {3}",
                base.ToString(), handle, moduleId, ecuId);
        }

        /// <summary>
        /// Refreshes capabilities, group lists, application name and vehicle count from the Api for
        /// this module and its children; it needs a registered handle. Fault clearing prefers the
        /// capability bitmask and sets canClearAllFaults only when every AllBatch bit is present,
        /// falling back to the yes-or-no command.
        /// </summary>
        public void UpdateModuleInformation()
        {
            short count;
            bool b = false;
            int faultClearingCapabilities = -1;

            var buffer = new StringBuilder(256);
            var path = new StringBuilder(1024);

            // fault clearing
            if (RunVehicleAppCommand(VehicleAppCommand.GetFaultClearingCapabilities, ref faultClearingCapabilities) == XvdsResult.Success && faultClearingCapabilities > 0)
            {
                faultClearingSupport = (FaultClearingSupport)faultClearingCapabilities;
                canClearAllFaults = ((faultClearingSupport & FaultClearingSupport.AllBatch) == FaultClearingSupport.AllBatch);
            }
            else
            {
                RunVehicleAppCommand(VehicleAppCommand.CanClearAllFaults, ref b);
                canClearAllFaults = b;
            }

            // extended fault codes
            extendedFaultInfoGroups.Clear();
            // The command writes a list into the buffer that SplitXvdsMessage splits; empty
            // entries and ones Util.TryParse rejects are skipped.
            RunVehicleAppCommand(VehicleAppCommand.GetExtendedInfoGroups, path, null, ref b);
            if (path != null)
            {
                var groupId = 0;
                string[] ids = XvdsClient.SplitXvdsMessage(path.ToString());

                if (ids != null && ids.Length > 0)
                {
                    foreach (string id in ids)
                    {
                        if (!string.IsNullOrEmpty(id) && Util.TryParse(id, out groupId))
                            extendedFaultInfoGroups.Add(groupId);
                    }
                }
            }

            // event groups
            path = new StringBuilder(1024);
            // A fresh buffer is used so text from the previous command is not read again; event
            // groups also drop negative ids.
            eventGroups.Clear();
            RunVehicleAppCommand(VehicleAppCommand.GetEventGroups, path, null, ref b);
            if (path != null)
            {
                var groupId = 0;
                string[] ids = XvdsClient.SplitXvdsMessage(path.ToString());

                if (ids != null && ids.Length > 0)
                {
                    foreach (string id in ids)
                    {
                        if (!string.IsNullOrEmpty(id) && Util.TryParse(id, out groupId))
                        {
                            if (groupId >= 0)
                                eventGroups.Add(groupId);
                        }
                    }
                }
            }

            // options
            b = false;
            // b was reset just before so a value left from the earlier commands is not read as the
            // answer.
            RunVehicleAppCommand(VehicleAppCommand.DoesAppNeedGuiSupport, ref b);
            needsGuiSupport = b;

            // app name + vehicle count
            xvdsClient.Api.WI_GetApplicationDesc(handle, buffer, (short)buffer.Capacity, DescriptionType.Short);
            // Replaces the name taken from the AutoIdItem with the Api's short description; the
            // Api result is not checked.
            applicationName = buffer.ToString();

            xvdsClient.Api.WI_GetVehicleCount(handle, out count);
            // From here on the vehicle loops in GetCategories and SubscribeFaultCodeGroups have
            // something to walk.
            vehicleCount = count;

            // nested modules
            foreach (var child in Children)
                child.UpdateModuleInformation();
        }

        /// <summary>
        /// Each On* method raises its event only when a handler is attached, with this module as
        /// sender.
        /// </summary>
        internal virtual void OnConnectionStatusReceived(ConnectionStatusReceivedEventArgs e)
        {
            if (ConnectionStatusReceived != null)
                ConnectionStatusReceived(this, e);
        }

        internal virtual void OnDataInputMessageReceived(DataInputMessageReceivedEventArgs e)
        {
            if (DataInputMessageReceived != null)
                DataInputMessageReceived(this, e);
        }

        internal virtual void OnDatapointReceived(DatapointReceivedEventArgs e)
        {
            if (DatapointReceived != null)
                DatapointReceived(this, e);
        }

        internal virtual void OnFaultCodeReceived(FaultCodeReceivedEventArgs e)
        {
            if (FaultCodeReceived != null)
                FaultCodeReceived(this, e);
        }

        internal virtual void OnFaultInformationReceived(FaultInformationReceivedEventArgs e)
        {
            if (FaultInformationReceived != null)
                FaultInformationReceived(this, e);
        }

        internal virtual void OnGaugeMessageReceived(GaugeMessageReceivedEventArgs e)
        {
            if (GaugeMessageReceived != null)
                GaugeMessageReceived(this, e);
        }

        internal virtual void OnGeneralMessageReceived(GeneralMessageReceivedEventArgs e)
        {
            if (GeneralMessageReceived != null)
                GeneralMessageReceived(this, e);
        }

        /// <summary>
        /// Called only from the UnitType setter, after the client's event has been raised.
        /// </summary>
        private void OnUnitTypeChanged(UnitTypeChangedEventArgs e)
        {
            if (UnitTypeChanged != null)
                UnitTypeChanged(this, e);
        }

        /// <summary>
        /// Same reference gives true, a single null gives false; otherwise equality is decided by
        /// GetHashCode, so two separate instances with the same moduleId, ecuId and channel compare
        /// equal.
        /// </summary>
        public static bool operator ==(XvdsModule module1, XvdsModule module2)
        {
            if (object.ReferenceEquals(module1, module2))
                return true;
            if ((object)module1 == null || (object)module2 == null)
                return false;
            return module1.GetHashCode() == module2.GetHashCode();
        }

        public static bool operator !=(XvdsModule module1, XvdsModule module2)
        {
            // Defined as the exact negation of ==.
            return !(module1 == module2);
        }
    }
}
