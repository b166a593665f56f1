/*
 * Holds the shared device state: the list of discovered devices, the one currently connected, and
 * the current test parameters and test data. List changes go through its methods, and each of them
 * raises FihmsChanged. The connect and disconnect methods update the Status of the device objects
 * before DeviceConnected or DeviceDisconnected reaches listeners. A new TestData is built from
 * ConnectedRalvolor and TestParamater only when CreateNewTestData is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Zenvafen.Ralvolor.Core.DataModel
{
    internal class DataModel : IDataModel
    {
        /// <summary>
        /// Starts as an empty List; the Fihms setter can replace it, and the add, remove and clear
        /// methods then act on whatever collection was assigned.
        /// </summary>
        private ICollection<IRalvolor> _fihms;

        public DataModel()
        {
            _fihms = new List<IRalvolor>();
        }

        public event EventHandler FihmsChanged;
        public event EventHandler DeviceConnected;
        public event EventHandler DeviceDisconnected;

        public ITestData TestData { get; set; }
        public ITestParamater TestParamater { get; set; }

        public IRalvolor ConnectedRalvolor { get; set; }
        public string RequireConnectMacAddress { get; set; }

        public ICollection<IRalvolor> Fihms
        {
            get
            {
                return _fihms;
            }
            set
            {
                // Assigning a collection raises FihmsChanged even when the same reference is
                // assigned again.
                _fihms = value;
                RaiseFihmsChanged();
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Not in beta 2")]
        public void CreateNewTestData()
        {
            // TestParamater must be set first: the TestData constructor reads its SequenceOfTest
            // to size the test sequence.
            TestData = new TestData(ConnectedRalvolor, TestParamater);
        }

        public void AddFoundRalvolor(IRalvolor ralvolor)
        {
            _fihms.Add(ralvolor);
            RaiseFihmsChanged();
        }

        public void RemoveExistRalvolor(IRalvolor ralvolor)
        {
            // Removing a device that is not in the list does nothing and raises no event.
            if (_fihms.Contains(ralvolor))
            {
                _fihms.Remove(ralvolor);
                RaiseFihmsChanged();
            }
        }

        public void ClearFirms()
        {
            _fihms.Clear();
            RaiseFihmsChanged();
        }

        public IRalvolor RalvolorByMacAddress(string macAddress)
        {
            if (_fihms != null && _fihms.Any())
            {
                // Matching uses string.Equals, which is ordinal and case-sensitive, and the first
                // match wins if the list holds duplicates.
                return _fihms.FirstOrDefault(x => x.MacAddress.Equals(macAddress));
            }
            return null;
        }

        /// <summary>
        /// Marks the connected device and its matching list entry as Connected before raising
        /// DeviceConnected. Nothing happens when ConnectedRalvolor is null.
        /// </summary>
        public void RaiseDeviceConnected()
        {
            if (ConnectedRalvolor != null)
            {
                ConnectedRalvolor.Status = RalvolorStatus.Connected;

                foreach (var firm in _fihms.Where(firm => firm.MacAddress.Equals(ConnectedRalvolor.MacAddress)))
                {
                    firm.Status = RalvolorStatus.Connected;
                    break;
                }

                var handler = DeviceConnected;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void RaiseDeviceDisconnected()
        {
            if (ConnectedRalvolor != null)
            {
                // Listeners on the device's StatusChanged see two events, Disconnected followed by
                // Available, and Available is the value that remains.
                ConnectedRalvolor.Status = RalvolorStatus.Disconnected;
                ConnectedRalvolor.Status = RalvolorStatus.Available;

                foreach (var firm in _fihms.Where(firm => firm.MacAddress.Equals(ConnectedRalvolor.MacAddress)))
                {
                    // Only the first list entry with the same MAC address is reset, because break
                    // stops the loop after it.
                    firm.Status = RalvolorStatus.Available;
                    break;
                }

                var handler = DeviceDisconnected;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public void RaiseFihmsChanged()
        {
            var handler = FihmsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
