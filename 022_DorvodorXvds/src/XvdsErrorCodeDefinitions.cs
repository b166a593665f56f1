namespace Dorvodor.Xvds
{

    /// <summary>
    /// Event handler for connection status messages
    /// </summary>
    /// <param name="sender">Sender who issued this event</param>
    /// <param name="e">Associated event arguments</param>
    public delegate void ConnectionStatusReceivedEventHandler(object sender, ConnectionStatusReceivedEventArgs e);

    /// <summary>
    /// Event handler for Data-Input Message Received
    /// </summary>
    public delegate void DataInputMessageReceivedEventHandler(object sender, DataInputMessageReceivedEventArgs e);

    /// <summary>
    /// Event handler for datapoints
    /// </summary>
    /// <param name="sender">Sender who issued this event</param>
    /// <param name="e">Associated event arguments</param>
    public delegate void DatapointReceivedEventHandler(object sender, DatapointReceivedEventArgs e);

    /// <summary>
    /// Event handler for fault codes
    /// </summary>
    public delegate void FaultCodeReceivedEventHandler(object sender, FaultCodeReceivedEventArgs e);

    /// <summary>
    /// Event handler for fault information messages
    /// </summary>
    public delegate void FaultInformationReceivedEventHandler(object sender, FaultInformationReceivedEventArgs e);

    /// <summary>
    /// Event handler for the gauge message window events.
    /// </summary>
    public delegate void GaugeMessageReceivedEventHandler(object sender, GaugeMessageReceivedEventArgs e);

    /// <summary>
    /// Event handler for General message window events.
    /// </summary>
    public delegate void GeneralMessageReceivedEventHandler(object sender, GeneralMessageReceivedEventArgs e);

    /// <summary>
    /// This event handler is for generic data-input message events, using the (sender, args)
    /// pattern.
    /// </summary>
    public delegate void GenericDataInputMessageReceivedEventHandler(object sender, GenericDataInputMessageReceivedEventArgs e);

    /// <summary>
    /// Event handler for Generic message window events.
    /// </summary>
    public delegate void GenericMessageReceivedEventHandler(object sender, GenericMessageReceivedEventArgs e);
}
