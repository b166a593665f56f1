using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.AutoId.Lite.Common;
using Dorvodor.Rp1210;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Vehicle;
using Dorvodor.Xvds;
using Device = Dorvodor.Rp1210Api.Device;
using Protocols = Dorvodor.Rp1210Api.Protocols;
using Vendor = Dorvodor.Rp1210Api.Vendor;

namespace Dorvodor.AutoId.Lite
{
	/// <summary>
	///     Class that represents the AutoId service for retrieving vehicle information.
	/// </summary>
	public class AutoIdLite : IAutoIdLite, IDisposable
	{
		/// <summary>
		///     Private field for storing the J1587 protocol scan object
		/// </summary>
		private J1587 j1587;

		/// <summary>
		///     Private field for storing the J1587 protocol rp1210 client object
		/// </summary>
		private IRp1210Client j1587Client;

		/// <summary>
		///     Private field for storing the J1939 protocol scan object
		/// </summary>
		private J1939 j1939;

		/// <summary>
		///     Private field for storing the J1939 protocol rp1210 client object
		/// </summary>
		private IRp1210Client j1939Client;

		/// <summary>
		///     Initializes a new instance of the <see cref="AutoIdLite" /> class.
		///     Use <see cref="Connect" /> to connect to the data link for communication.
		/// </summary>
		public AutoIdLite()
		{
			InitializeCommonItems();
		}

		#region Psuedo Interface

		/// <summary>
		///     Gets the AutoID list of items found
		/// </summary>
		public List<AutoIdItem> AutoIdItems { get; private set; }

		/// <summary>
		///     Gets or sets the scan mode.
		/// </summary>
		/// <value>The scan mode.</value>
		public AutoIdScanMode ScanMode { get; set; }

		/// <summary>
		///     Gets or sets the product id.
		/// </summary>
		/// <value>The product id.</value>
		public ProductId Product { get; set; }

		/// <summary>
		///     Gets the vin.
		/// </summary>
		/// <value>The vin.</value>
		public string Vin { get; private set; }

		/// <summary>
		///     Gets a value indicating whether [vin is valid].
		/// </summary>
		/// <value><c>true</c> if [vin is valid]; otherwise, <c>false</c>.</value>
		public bool VinIsValid { get; private set; }

		/// <summary>
		///     Gets or sets the RP1210 DiscoveryString parameter.
		/// </summary>
		/// <value>The dsDeviceString.</value>
		public string DiscoveryString { get; set; }

		/// <summary>
		///     Gets or sets the rp1210 vendor.
		/// </summary>
		/// <value>The rp1210 vendor.</value>
		public Vendor Vendor { get; set; }

		/// <summary>
		///     Gets or sets the device.
		/// </summary>
		/// <value>The device.</value>
		public Device Device { get; set; }

		/// <summary>
		///     Connects this instance. Should be called before performing commands/queries.
		/// </summary>
		public void Connect()
		{
			// Clients and scan objects are rebuilt on every connect, using the current Vendor,
			// Device, DiscoveryString, Product and ScanMode, so changes to those properties take
			// effect only at the next connect.
			SetupScanService();

			//connect to the devices and protocols
			if (ScanMode != AutoIdScanMode.J1939)
			{
				// In J1939-only mode no J1587 scan object is created, so j1587 may be null and is
				// never connected.
				j1587.Connect();
			}
			j1939.Connect();
		}

		/// <summary>
		///     Disconnects this instance.
		/// </summary>
		public void Disconnect()
		{
			if (j1587 != null) j1587.Disconnect();
			if (j1939 != null) j1939.Disconnect();
		}

		/// <summary>
		///     Submit a AutoID scan request
		/// </summary>
		/// <param name="scanMode">The scan mode to perform (J1587, J1939 or Both)</param>
		/// <returns>the list of auto id items found</returns>
		public List<AutoIdItem> Scan(AutoIdScanMode scanMode)
		{
			if (Vendor == null)
				throw new InvalidOperationException("No RP1210 vendor specified");
			if (Device == null)
				throw new InvalidOperationException("No RP1210 device specified");
			if (string.IsNullOrEmpty(DiscoveryString))
				throw new InvalidOperationException("No RP1210 discovery string specified");

			// Results from an earlier scan are dropped before the new scan, so the returned list
			// holds only this scan's items.
			AutoIdItems.Clear();
			// ScanMode is set before the scan, but clients were built for the mode used at connect
			// time, so a J1587 scan after a J1939-only connect scans the J1939 link alone.
			ScanMode = scanMode;
			return ScanThread();
		}

		/// <summary>
		///     Tries to scan async returning the AutoIdItems found
		/// </summary>
		/// <returns>Task.</returns>
		public async Task<List<AutoIdItem>> ScanAsync()
		{
			// Unlike Scan, this skips the vendor, device and discovery string checks; results from
			// an earlier scan are dropped first.
			AutoIdItems.Clear();
			return await Task.Run(() => ScanThread());
		}

		/// <summary>
		///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			//dispose of the data link scans
			if (j1587 != null)
				DisposeOfScan(j1587);
			// The J1939 scan always exists once connected, so it is disposed whatever the mode;
			// DisposeOfScan returns early if Connect never ran.
			DisposeOfScan(j1939);
		}

		#endregion

		#region Private Methods

		/// <summary>
		///     Setups all the scan services needed.
		/// </summary>
		private void SetupScanService()
		{
			SetupClients();
			SetupScanThreads(j1587Client, j1939Client);
		}

		/// <summary>
		///     Initializes all the fields.
		/// </summary>
		private void InitializeCommonItems()
		{
			if (AutoIdItems == null)
				AutoIdItems = new List<AutoIdItem>();
			else
				AutoIdItems.Clear();
			// Both data links are scanned by default.
			ScanMode = AutoIdScanMode.J1587AndJ1939;
		}

		/// <summary>
		///     Setups the clients.
		/// </summary>
		private void SetupClients()
		{
			//create the j1939 Client session object
			if (j1939Client == null)
				j1939Client = new Rp1210Client();

			//create the j1587 Client session object
			if (ScanMode != AutoIdScanMode.J1939)
				if (j1587Client == null)
					j1587Client = new Rp1210Client();

			//setup the protocol clients
			SetupSingleClient(j1939Client, Protocols.J1939);
			// The J1939 client is always set up because the J1939 scan runs in every mode.
			if (ScanMode != AutoIdScanMode.J1939)
				SetupSingleClient(j1587Client, Protocols.J1587);
		}

		/// <summary>
		///     Setup a protocol client.
		/// </summary>
		/// <param name="client">The client to setup.</param>
		/// <param name="protocol">The protocol to which to setup the client.</param>
		private void SetupSingleClient(IRp1210Client client, Protocols protocol)
		{
			client.Vendor = Vendor;
			client.Device = Device;
			// Single throws if the device lists no protocol of this type or lists it more than
			// once.
			client.Protocol = Device.ProtocolList.Single(o => o.ProtocolType == protocol);
			client.DiscoveryString = DiscoveryString;
			if (protocol == Protocols.J1939)
			{
				// Only the J1939 client asks for automatic baud detection; the J1587 client keeps
				// its default baud.
				client.Baud = "Auto";
			}
		}

		/// <summary>
		///     Setups the data link scan threads.
		/// </summary>
		/// <param name="rp1210ClientJ1587">Instance of rp1210 client J1587.</param>
		/// <param name="rp1210ClientJ1939">Instance of rp1210 client J1939.</param>
		private void SetupScanThreads(IRp1210Client rp1210ClientJ1587, IRp1210Client rp1210ClientJ1939)
		{
			if (ScanMode != AutoIdScanMode.J1939)
			{
				//get rid of the old before creating a new one
				if (j1587 != null)
				{
					j1587.Dispose();
					j1587 = null;
				}
				j1587 = new J1587(Product, rp1210ClientJ1587);
			}
			if (j1939 != null)
			{
				j1939.Dispose();
				j1939 = null;
			}
			j1939 = new J1939(Product, rp1210ClientJ1939);
		}

		/// <summary>
		///     Scan the vehicle, returning the found auto id items
		/// </summary>
		/// <param name="scanMode">Select the protocol data link(s) to scan (Ex. J1939 Only, J1587 Only, or Both)</param>
		/// <returns>List of the auto id items found by the scan</returns>
		private async Task<List<AutoIdItem>> ScanVehicle(AutoIdScanMode scanMode)
		{
			// The J1939 query starts first so it runs alongside the J1587 query instead of waiting
			// for it.
			var j1939Task = j1939.Query(scanMode);
			if (scanMode != AutoIdScanMode.J1939 && j1587 != null)
				await j1587.Query(scanMode);

			// Wait for the J1939 scan thread to complete
			await j1939Task;
			// J1939 items are added ahead of J1587 items, and SetFoundVin relies on this order.
			if (j1939.FoundItems != null)
				AutoIdItems.AddRange(j1939.FoundItems);

			// j1587 exists only when ScanMode was not J1939 at connect time.
			if (ScanMode != AutoIdScanMode.J1939 && j1587 != null && j1587.FoundItems != null)
				AutoIdItems.AddRange(j1587.FoundItems);

			// Set the found vin value
			SetFoundVin(AutoIdItems);

			// Remove unneeded items from the AutIdItems list
			AutoIdItems = RemoveUnneededItems(AutoIdItems);

			// A copy is returned so later edits by the caller do not change AutoIdItems.
			return new List<AutoIdItem>(AutoIdItems);
		}

		/// <summary>
		///     Thread to run autoId using data link protocol(s) given by the ScanMode property.
		/// </summary>
		/// <returns>List of the auto id items found.</returns>
		private List<AutoIdItem> ScanThread()
		{
			// Blocking on Result waits for the whole scan; an exception from either query is
			// thrown wrapped in an AggregateException.
			return ScanVehicle(ScanMode).Result;
		}

		/// <summary>
		///     Disposes of scan.
		/// </summary>
		/// <param name="protocolScan">The protocol scan.</param>
		private void DisposeOfScan(IProtocolBusScan protocolScan)
		{
			if (protocolScan == null) return;
			protocolScan.Disconnect();
			protocolScan.Dispose();
		}

		/// <summary>
		///     Remove unneeded source addresses, we're only interested in the Engine modules.
		/// </summary>
		/// <param name="autoIdItems">The found auto identifier items.</param>
		/// <returns>Cleaned list of auto id items.</returns>
		/// <remarks>
		///     If an item is an engine, it should not be an engine for the other protocol.
		/// </remarks>
		private List<AutoIdItem> RemoveUnneededItems(List<AutoIdItem> autoIdItems)
		{
			// Items are removed from a copy because a list cannot change while it is being
			// enumerated; Remove(null) does nothing when Find matches nothing.
			var newAutoIdItems = new List<AutoIdItem>(autoIdItems);
			foreach (var autoIdItem in autoIdItems)
				// try to find a j1587 engine
				if (autoIdItem.Protocol == Protocol.J1939 && IsEngine(autoIdItem.EcuId, autoIdItem.Protocol))
				{
					// find j1587 engine item (ecu id = 128)
					newAutoIdItems.Remove(
						newAutoIdItems.Find(
							x => x.Protocol == Protocol.J1708 && x.EcuId == autoIdItem.EcuId.ConvertAddress(autoIdItem.Protocol)));
				}
				// try to find an engine 
				else if (autoIdItem.Protocol == Protocol.J1708 && !IsEngine(autoIdItem.EcuId, autoIdItem.Protocol))
				{
					// find the matching j1939 item
					newAutoIdItems.Remove(
						newAutoIdItems.Find(
							x => x.Protocol == Protocol.J1939 && x.EcuId == autoIdItem.EcuId.ConvertAddress(autoIdItem.Protocol)));
				}

			// A J1939 engine removes the J1587 item at the converted address, and each J1587
			// non-engine removes the J1939 item at its converted address.
			return newAutoIdItems;
		}

		/// <summary>
		///     Sets the found VIN.
		/// </summary>
		/// <param name="autoIdItems">The found auto identifier items.</param>
		private void SetFoundVin(List<AutoIdItem> autoIdItems)
		{
			// private VIN
			string result = string.Empty;
			// flag if we found a valid VIN
			var foundValidVin = false;

			// Sentinel values for previous protocol and ecu id, set to unreachable value to
			// start
			var previousProtocol = (Protocol) (-1);
			// Neither -1 sentinel can match a real address or protocol, so the last branch cannot
			// run until previousEcuId is set to 255.
			short previousEcuId = -1;

			foreach (var autoIdItem in autoIdItems)
			{
				// A null or short VIN from an item is treated as not valid, so those items are
				// never chosen as a valid VIN.
				var foundIsValidVin = (Dorvodor.Vehicle.Vin.CheckIsValid(autoIdItem.Vin) == VinCheckStatus.Valid);

				// if we haven't found a valid VIN yet and the current item has a valid VIN
				if (!foundValidVin && foundIsValidVin)
				{
					// found a valid vin and we need to track this
					result = autoIdItem.Vin;
					// The first valid VIN is kept, but a later valid VIN from an engine address
					// replaces it and ends the search.
					foundValidVin = true;
				}
				else if (!foundValidVin && !foundIsValidVin && string.IsNullOrEmpty(result))
				{
					// if we haven't found a valid yet, then assign the current VIN, until we find a
					// valid one (may not have a valid one)
					result = autoIdItem.Vin;
				}
				else
				{
					// this is the j1939 engine address that we're looking for
					if (foundValidVin && foundIsValidVin && autoIdItem.Protocol == Protocol.J1939 && autoIdItem.EcuId == 0)
					{
						// The J1939 engine at address 0 is preferred over any other valid VIN.
						Vin = autoIdItem.Vin;
						VinIsValid = true;
						return;
					}

					// this is the j1587 engine address that we're looking for
					if (foundValidVin && foundIsValidVin && autoIdItem.Protocol == Protocol.J1708 && autoIdItem.EcuId == 128)
					{
						// The J1587 engine at address 128 is preferred in the same way.
						Vin = autoIdItem.Vin;
						VinIsValid = true;
						return;
					}

					// in this case the vins we've found are bad, and we're not going to beable to
					// find a better source address value
					if (!foundValidVin && Dorvodor.Vehicle.Vin.CheckIsValid(autoIdItem.Vin) != VinCheckStatus.TooShort &&
					    previousEcuId == 255 && !IsEngine(previousEcuId, previousProtocol))
					{
						// This branch needs previousEcuId to be 255, but previousEcuId is only
						// ever set here, so it is unreachable while the sentinel starts at -1.
						result = autoIdItem.Vin;
						foundValidVin = false;
						previousEcuId = autoIdItem.EcuId;
						previousProtocol = autoIdItem.Protocol;
					}
				}
			}
			// If no engine VIN is found, this is the first valid VIN, or else the first non-empty
			// VIN found.
			Vin = result;
			VinIsValid = foundValidVin;
		}

		/// <summary>
		///     Determines whether is an engine based on ECU id and protocol
		/// </summary>
		/// <param name="ecuId">The ecu id.</param>
		/// <param name="protocol">The protocol.</param>
		/// <returns><c>true</c> if is engine; otherwise, <c>false</c>.</returns>
		private bool IsEngine(short ecuId, Protocol protocol)
		{
			// Engine addresses are 0 on J1939 and 128 (0x80) on J1587.
			return ((ecuId == 0 && protocol == Protocol.J1939) || (ecuId == 128 && protocol == Protocol.J1708));
		}

		#endregion
	}
}
