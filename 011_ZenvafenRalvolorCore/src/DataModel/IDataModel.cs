/*
 * Contract for the shared device state: discovered devices, the connected one, and the test
 * parameters and data. It also declares the events raised when the list changes or a device
 * connects or disconnects. The Raise methods are public so callers can trigger these notifications
 * themselves.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    public interface IDataModel
    {
        ICollection<IRalvolor> Fihms { get; set; }
        IRalvolor ConnectedRalvolor { get; set; }
        ITestParamater TestParamater { get; set; }
        ITestData TestData { get; set; }

        void CreateNewTestData();
        void AddFoundRalvolor(IRalvolor ralvolor);
        void RemoveExistRalvolor(IRalvolor ralvolor);
        void ClearFirms();

        void RaiseDeviceConnected();
        void RaiseDeviceDisconnected();
        void RaiseFihmsChanged();

        IRalvolor RalvolorByMacAddress(string macAddress);
        string RequireConnectMacAddress { get; set; }

        event System.EventHandler FihmsChanged;
        event System.EventHandler DeviceConnected;
        event System.EventHandler DeviceDisconnected;
    }
}
