/*
 * Describes one engine instance as a disposable object. It owns its module list, exposes the
 * IXvdsApi binding it calls through, and relays engine notifications as ...Received events, plus
 * UnitTypeChanged.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// One native xVDS engine instance: its modules, dictionary and events.
    /// </summary>
    public interface IXvdsClient : IDisposable
    {
        event ConnectionStatusReceivedEventHandler ConnectionStatusReceived;

        event DataInputMessageReceivedEventHandler DataInputMessageReceived;

        event DatapointReceivedEventHandler DatapointReceived;

        event FaultCodeReceivedEventHandler FaultCodeReceived;

        event FaultInformationReceivedEventHandler FaultInformationReceived;

        event GaugeMessageReceivedEventHandler GaugeMessageReceived;

        event GeneralMessageReceivedEventHandler GeneralMessageReceived;

        event GenericDataInputMessageReceivedEventHandler GenericDataInputMessageReceived;

        event GenericMessageReceivedEventHandler GenericMessageReceived;

        event PowerNotificationReceivedEventHandler PowerNotificationReceived;

        event UnitTypeChangedEventHandler UnitTypeChanged;

        IXvdsApi Api { get; }

        string Language { get; set; }

        IList<IXvdsModule> Modules { get; }

        IXvdsModule CreateModule(AutoIdItem autoIdItem);

        /// <summary>
        /// These two take no arguments and return nothing, so they act on state the client already
        /// holds, and a failure cannot be reported through a status.
        /// </summary>
        void SubscribeFaultCodeGroups();

        void UnsubscribeFaultCodeGroups();
    }
}
