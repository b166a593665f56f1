using System.Collections.Generic;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Interface representing an xVDS module.
    /// </summary>
    public interface IXvdsModule
    {
        /// <summary>
        /// Occurs whenever the connection status is changed.
        /// </summary>
        event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;


        /// <summary>
        /// Occurs whenever a data input message has been received from the xVDS module.
        /// </summary>
        event DataInputMessageReceivedEventHandler DataInputMessageReceived;


        /// <summary>
        /// Occurs whenever a data point message has been received from the xVDS module.
        /// </summary>
        event DatapointReceivedEventHandler DatapointReceived;


        /// <summary>
        /// Occurs whenever a fault code has been received from the xVDS module.
        /// </summary>
        event FaultCodeReceivedEventHandler FaultCodeReceived;


        /// <summary>
        /// Occurs whenever fault information has been received from the xVDS module.
        /// </summary>
        event FaultInformationReceivedEventHandler FaultInformationReceived;


        /// <summary>
        /// Occurs whenever a gauge message has been received from the xVDS module.
        /// </summary>
        event GaugeMessageReceivedEventHandler GaugeMessageReceived;


        /// <summary>
        /// Occurs whenever an general message has been received from the xVDS module.
        /// </summary>
        event GeneralMessageReceivedEventHandler GeneralMessageReceived;


        /// <summary>
        /// Gets the auto ID item information.
        /// </summary>
        AutoIdItem AutoIdItem { get; }


        /// <summary>
        /// Gets a value indicating whether the module can clear all faults.
        /// </summary>
        bool CanClearAllFaults { get; }


        /// <summary>
        /// Gets the connection status.
        /// </summary>
        ConnectionStatus ConnectionStatus { get; }


        /// <summary>
        /// Gets the ECU ID.
        /// </summary>
        int EcuId { get; }


        /// <summary>
        /// Gets the events groups.
        /// </summary>
        IList<int> EventGroups { get; }


        /// <summary>
        /// Gets the extended fault information groups.
        /// </summary>
        IList<int> ExtendedFaultInfoGroups { get; }


        /// <summary>
        /// Gets the truck port fault clearing support.
        /// </summary>
        FaultClearingSupport FaultClearingSupport { get; }


        /// <summary>
        /// Gets the fault codes.
        /// </summary>
        IList<IXvdsFaultCode> FaultCodes { get; }

        /// <summary>
        /// Child modules use the same interface as their parent, so a caller that walks this list
        /// recursively reaches every nested module.
        /// </summary>
        IList<IXvdsModule> Children { get; }


        /// <summary>
        /// Gets the xVDS module handle.
        /// </summary>
        int Handle { get; }


        /// <summary>
        /// Gets a value indicating whether the module has been initialized.
        /// </summary>
        bool Initialized { get; }


        /// <summary>
        /// Gets the language corresponding to the <see cref="IXvdsModule"/> instance.
        /// </summary>
        string Language { get; }


        /// <summary>
        /// Gets the module ID.
        /// </summary>
        int ModuleId { get; }


        /// <summary>
        /// Gets the application name.
        /// </summary>
        string ApplicationName { get; }


        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        string Name { get; set; }


        /// <summary>
        /// Gets a value indicating whether the module requires the GUI to do extended support.
        /// </summary>
        bool NeedsGuiSupport { get; }


        /// <summary>
        /// Gets the module protocol.
        /// </summary>
        Protocol Protocol { get; }


        /// <summary>
        /// Gets a value indicating whether the module has been registered.
        /// </summary>
        bool Registered { get; }


        /// <summary>
        /// Gets the module registration result.
        /// </summary>
        int RegistrationResult { get; }


        /// <summary>
        /// Gets or sets the module RP1210 name.
        /// </summary>
        string Rp1210Name { get; set; }


        /// <summary>
        /// Gets a value indicating whether this instance is running IO command.
        /// </summary>
        bool RunningIOCommand { get; }


        /// <summary>
        /// Gets the selected category for the module.
        /// </summary>
        IXvdsCategory SelectedCategory { get; }


        /// <summary>
        /// Gets or sets the module short name.
        /// </summary>
        string ShortName { get; set; }


        /// <summary>
        /// Gets a list of datapoints the module is subscribed to.
        /// </summary>
        IList<IXvdsDatapoint> SubscribedDatapoints { get; }


        /// <summary>
        /// Gets or sets the unit type.
        /// </summary>
        UnitType UnitType { get; set; }


        /// <summary>
        /// Gets the vehicle count.
        /// </summary>
        int VehicleCount { get; }


        /// <summary>
        /// Clears the fault codes.
        /// </summary>
        bool ClearFaultCodes();


        /// <summary>
        /// Creates a new category of the type <see cref="XvdsCategory" /> but w/ specific xVDS module ID relation.
        /// </summary>
        /// <param name="name">The unique name of the new category.</param>
        /// <param name="symbolicName">The symbolic name corresponding to the category type. Normally this is the
        /// <see cref="IXvdsModule.ApplicationName" /> of the module.</param>
        /// <param name="vehicleIndex">The vehicle index of the category.</param>
        /// <param name="categoryIndex">The category index.</param>
        /// <param name="categoryId">The unique ID of the category.</param>
        /// <param name="categoryType">The category type.</param>
        IXvdsCategory CreateCategory(string name, string symbolicName, short vehicleIndex, short categoryIndex, int categoryId, XvdsCategoryType categoryType);


        /// <summary>
        /// Creates a new datapoint.
        /// </summary>
        /// <param name="id">The datapoint ID.</param>
        IXvdsDatapoint CreateDatapoint(uint id);


        /// <summary>
        /// Gets a list of categories specified by the parameter <paramref name="categoryType" /> restricted by
        /// <paramref name="visibleOnly" />.
        /// </summary>
        /// <param name="categoryType">The type of the categories to retrieve.</param>
        /// <param name="visibleOnly">[<c>true</c>] to return a list of <em>visible</em> categories, otherwise all categories.</param>
        IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType, bool visibleOnly);


        /// <summary>
        /// Gets a list of categories specified by the parameter <paramref name="categoryType" />.
        /// </summary>
        /// <param name="categoryType">Type of the categories to retrieve.</param>
        IList<IXvdsCategory> GetCategories(XvdsCategoryType categoryType);


        /// <summary>
        /// Gets the category by the specified <paramref name="categoryId" />.
        /// </summary>
        /// <param name="categoryId">The unique category ID.</param>
        IXvdsCategory GetCategoryById(int categoryId);


        /// <summary>
        /// Gets a datapoint by the specified <paramref name="udi" />.
        /// </summary>
        /// <param name="udi">The UDI of the datapoint to get.</param>
        IXvdsDatapoint GetDatapoint(Udi udi);


        /// <summary>
        /// Gets a datapoint by the specified <paramref name="udi" />.
        /// </summary>
        /// <param name="udi">The UDI of the datapoint to get.</param>
        IXvdsDatapoint GetDatapoint(int udi);


        /// <summary>
        /// Gets a list of datapoints by the specified <paramref name="udis" />.
        /// </summary>
        /// <param name="udis">The list of UDIs to get.</param>
        IList<IXvdsDatapoint> GetDatapoints(IList<Udi> udis);


        /// <summary>
        /// Gets a list of datapoints by the specified <paramref name="udis" />.
        /// </summary>
        /// <param name="udis">The list of UDIs to get.</param>
        IList<IXvdsDatapoint> GetDatapoints(IList<int> udis);


        /// <summary>
        /// Gets the count of fault codes the module is subscribed to.
        /// </summary>
        int GetFaultCodeCount();


        /// <summary>
        /// Runs the specified <paramref name="command" />.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref int ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, ref bool ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParamRaw">The raw I/O parameter for command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, byte[]ioParamRaw);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioParamRaw">The raw I/O parameter for command.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref bool ioResult);
        
        
        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref int ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioParamRaw">The raw I/O parameter for command.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref int ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, ref bool ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioParamRaw">The raw I/O parameter for command.</param>
        /// <param name="ioParamRawSize">The raw I/O parameter size.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref int ioResult);


        /// <summary>
        /// Runs the specified command.
        /// </summary>
        /// <param name="command">The vehicle application command to run.</param>
        /// <param name="ioParam">The I/O param for command.</param>
        /// <param name="ioParamRaw">The raw I/O parameter for command.</param>
        /// <param name="ioParamRawSize">The raw I/O parameter size.</param>
        /// <param name="ioResult">The I/O result for the command.</param>
        XvdsResult RunVehicleAppCommand(VehicleAppCommand command, StringBuilder ioParam, byte[] ioParamRaw, ref short ioParamRawSize, ref bool ioResult);


        /// <summary>
        /// Registers the module.
        /// </summary>
        bool Register();


        /// <summary>
        /// Registers the module with the specified RP1210 device ID.
        /// </summary>
        /// <param name="rp1210DeviceId">The RP1210 device ID.</param>
        /// <param name="rp1210DiscoveryString">The RP1210 API discovery string that the module thinks it is 
        /// communicating on. Ex: "DG203MB0"</param>
        /// <param name="productId">The device manufacturer product ID for the product that the module is communcating.
        /// Ex: <see cref="ProductId.NDGTruckManagerPlus" /></param>
        /// <remarks>
        /// The <see cref="ProductId" /> enum can be used for this parameter.
        /// </remarks>
        bool Register(short rp1210DeviceId, string rp1210DiscoveryString, int productId = 0);


        /// <summary>
        /// Selects the specified <see cref="IXvdsCategory" />.
        /// </summary>
        /// <param name="category">The category to select.</param>
        bool SelectCategory(IXvdsCategory category);


        /// <summary>
        /// Sends a message response.
        /// </summary>
        /// <param name="selection">The selection made for the message.</param>
        /// <param name="data">The response data.</param>
        bool SendMessageResponse(short selection, string data);


        /// <summary>
        /// Sets the abort flag.
        /// </summary>
        /// <param name="abort">The abort flag value.</param>
        bool SetAbortFlag(bool abort);


        /// <summary>
        /// Starts the vehicle application query thread.
        /// </summary>
        void StartVehicleApplicationQueryThread();


        /// <summary>
        /// Subscribes the datapoints.
        /// </summary>
        /// <param name="datapoints">The datapoints to subscribe to.</param>
        /// <param name="notifyCurrentValue">Notify current datapoint value or wait for new value.</param>
        bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints, bool notifyCurrentValue);


        /// <summary>
        /// Subscribes the datapoints.
        /// </summary>
        /// <param name="datapoints">The datapoints to subscribe to.</param>
        bool SubscribeDatapoints(IList<IXvdsDatapoint> datapoints);


        /// <summary>
        /// Subscribes the fault code groups.
        /// </summary>
        void SubscribeFaultCodeGroups();


        /// <summary>
        /// Unregisters the module.
        /// </summary>
        bool Unregister();


        /// <summary>
        /// Unsubscribes the datapoints.
        /// </summary>
        /// <param name="datapoints">The datapoints to unsubscribe from.</param>
        bool UnsubscribeDatapoints(IList<IXvdsDatapoint> datapoints);


        /// <summary>
        /// Unsubscribes the datapoints.
        /// </summary>
        bool UnsubscribeDatapoints();


        /// <summary>
        /// Unsubscribes the fault code groups.
        /// </summary>
        void UnsubscribeFaultCodeGroups();


        /// <summary>
        /// Updates the module information.
        /// </summary>
        void UpdateModuleInformation();
    }
}
