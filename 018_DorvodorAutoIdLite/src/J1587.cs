/*
 * Scans the J1587 link through an RP1210 client to find which source addresses are talking and
 * which VIN each reports, and turns them into AutoIdItem entries. Connect must come first. Query
 * then runs on a worker task: it initializes the vendor API, listens for addresses, asks for VINs,
 * builds FoundItems and disconnects the client, so each new Query needs a fresh Connect. The list
 * of found addresses is shared state: Monitor fills it, and the VIN requests and item building
 * read it. For DorvodorFirstLink products only the six addresses in validAddresses are accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorvodor.AutoId.Lite.Common;
using Dorvodor.Xvds;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Vehicle;

namespace Dorvodor.AutoId.Lite
{
	/// <summary>
	///     Class for performing j1587 api
	/// </summary>
	public class J1587 : IProtocolBusScan, IDisposable
	{
		private readonly IRp1210Client client;
		private readonly ProductId productId;
		/// <summary>
		/// When the product is DorvodorFirstLink, only these addresses are kept and the monitor
		/// stops once all six have been seen.
		/// </summary>
		private readonly List<byte> validAddresses = new List<byte>
		{
			// engine modules
			0x80, 0x82
				// vehicle modules
				,
			0x88, 0x89, 0x8A, 0x8B
		};

		/// <summary>
		/// Monitor fills this in arrival order without duplicates; Connect and Dispose clear it so
		/// a reconnect starts empty.
		/// </summary>
		private List<byte> sourceAddressesFound = new List<byte>();

		/// <summary>
		///     Instantiate J1587 object.
		/// </summary>
		public J1587(ProductId productId, IRp1210Client client)
		{
			this.client = client;
			this.productId = productId;
		}

		/// <summary>
		///     Gets a value indicating whether this <see cref="J1587" /> is connected.
		/// </summary>
		/// <value><c>true</c> if connected; otherwise, <c>false</c>.</value>
		public bool Connected
		{
			// Reports false rather than throwing when no client was given, so Scan raises its own
			// error instead of a null reference.
			get { return (client != null) && client.Connected; }
		}

		/// <summary>
		///     Gets the found items from the last <see cref="Query" />.
		/// </summary>
		/// <value>The found items or <c>null</c> if <see cref="Query" /> wasn't called.</value>
		public List<AutoIdItem> FoundItems { get; private set; }

		/// <summary>
		///     Initialize the rp1210 client
		/// </summary>
		public void InializeClient()
		{
			// A second initialize is skipped once the vendor reports Initialized; a nonzero
			// initialize result is thrown along with its code.
			if (client.Vendor.Initialized) return;

			var result = client.Vendor.Initialize();
			if (result != 0)
				throw new Exception(string.Format("Error initializing RP1210 API: {0}", result));
		}

		/// <summary>
		///     Connects to the specified data link (protocol link).
		/// </summary>
		public void Connect()
		{
			sourceAddressesFound.Clear();
			var result = client.Connect(0, 8192, 8192, 0);
			// Codes 0 through 127 pass; any other result, including negatives, is thrown as an
			// Rp1210Exception carrying that code.
			if (result < 0 || result > 127)
				throw new Rp1210Exception(result);
		}

		/// <summary>
		///     Disconnects this instance.
		/// </summary>
		public void Disconnect()
		{
			if (client.Connected) client.Disconnect();
		}

		/// <summary>
		///     Submit a query for J1587 data
		/// </summary>
		/// <param name="scanMode"></param>
		public Task<int> Query(AutoIdScanMode scanMode)
		{
			// Always returns 1 once the work finishes; an error from initialize or Scan faults the
			// task, and then Disconnect is not reached.
			return Task.Run(() =>
			{
				InializeClient();
				Scan();
				Disconnect();
				return 1;
			});
		}

		/// <summary>
		///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Disconnect();
			sourceAddressesFound.Clear();
		}

		/// <summary>
		///     Performs the J1587 Diagnostics Query
		/// </summary>
		private void Scan()
		{
			if (!Connected)
				throw new Rp1210Exception(
					128, "J1587 Client Not Connected, call connect before starting scan.");

			var params1587 = new byte[] {0x01, 0xFA}; // escape character + identifier

			client.SendCommand(215, params1587,
				(short) params1587.Length);

			// The order matters: VIN requests to single addresses use the addresses Monitor
			// collected, and the items are built from both.
			Monitor();
			var vins = RequestVin();
			// No component data is requested here, so only found addresses and VINs produce items.
			CreateAutoIdItems(null, vins);
		}

		private void CreateAutoIdItems(Dictionary<byte, ComponentInformation> components, Dictionary<byte, Vin> vins)
		{
			// Rebuilt on every scan, so items from an earlier Query are replaced, not merged.
			FoundItems = new List<AutoIdItem>();
			foreach (var sourceAddress in sourceAddressesFound)
				AddFoundSourceAddress(sourceAddress);
			if (components != null)
				foreach (var component in components)
					AddFoundComponentItem(component);

			// VINs are applied last so they land on the items already made for their address, or
			// add an item for an address Monitor did not hear.
			foreach (var vin in vins)
				AddOrUpdateFoundVinItem(vin);
		}

		private void AddFoundSourceAddress(byte sourceAddress)
		{
			try
			{
				// A failure while building one item is dropped so the remaining addresses still
				// get items.
				FoundItems.Add(CreateNewAutoIdItem(sourceAddress));
			}
			catch (Exception)
			{
			}
		}

		private AutoIdItem CreateNewAutoIdItem(byte sourceAddress, string vin = "")
		{
			// FamilyIndex ORs the address into 0x1100, so address 0x80 gives 0x1180; Vin stays
			// null unless a non-empty VIN is passed.
			var item = new AutoIdItem
			{
				ApplicationName = "HDS J1587",
				Channel = 1,
				EcuId = sourceAddress,

				EcuLongName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
				EcuShortName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
				IsCritical = true,
				IsVisible = true,
				ModuleId = 1001,
				Protocol = client.Protocol.ConvertProtocol(),
				Vin = null,
				FamilyIndex = (short) (0x1100 | sourceAddress),
				ParentModuleId = 0
			};
			if (!string.IsNullOrEmpty(vin))
				item.Vin = vin;
			return item;
		}

		private void AddOrUpdateFoundVinItem(KeyValuePair<byte, Vin> vin)
		{
			// If several items share the address, only the last one gets the VIN.
			var found = FoundItems.FindLastIndex(item => item.EcuId == vin.Key);
			if (found >= 0)
			{
				var item = FoundItems[found];
				item.Vin = vin.Value.VinString;
				// Writing the item back keeps the change whether AutoIdItem is a class or a value
				// type.
				FoundItems[found] = item;
			}
			else
			{
				try
				{
					FoundItems.Add(CreateNewAutoIdItem(vin.Key, vin.Value.VinString));
				}
				catch (Exception)
				{
				}
			}
		}

		private void AddFoundComponentItem(KeyValuePair<byte, ComponentInformation> component)
		{
			// Adds an item only when none exists yet for that address.
			if (FoundItems.FindAll(item => item.EcuId == component.Key).Count == 0)
				try
				{
					FoundItems.Add(CreateNewAutoIdItem(component.Key));
				}
				catch (Exception)
				{
				}
		}

		private void Monitor()
		{
			short result = 0;
			result = client.SendCommand(3, null, 0);

			var begin = DateTime.Now;
			var msg = new byte[128];
			// The five-second limit is checked only after a read returns, so a blocking read with
			// no traffic can run past it; a negative read result ends the loop at once.
			while ((result = client.ReadMessage(msg, (short) msg.Length, (short) MessageReceiveMode.BlockingMode)) >= 0 &&
				DateTime.Now.Ticks < begin.AddSeconds(5).Ticks)
			{
				// Byte 4 of each message is taken as the source address; messages of four bytes or
				// fewer are ignored.
				if (result > 4 && IsValidAddress(msg[4]) && (!sourceAddressesFound.Contains(msg[4])))
				{
					sourceAddressesFound.Add(msg[4]);
					// Only DorvodorFirstLink can stop early, once all six expected addresses are
					// seen; other products listen for the full window.
					if ((productId == ProductId.DorvodorFirstLink) && (sourceAddressesFound.Count == validAddresses.Count))
						break;
				}
			}
		}

		private bool IsValidAddress(byte address)
		{
			// Other products accept every address.
			if (productId != ProductId.DorvodorFirstLink)
				return true;
			return validAddresses.Contains(address);
		}

		private Dictionary<byte, Vin> RequestVin()
		{
			var vins = new Dictionary<byte, Vin>();
			// The first request goes to 0x00 and collects replies from any address; if it reports
			// done, no per-address requests follow.
			if (SendVinMessageBySourceAddress(vins, 0x00))
				return vins;
			// For RalvomexElink, the engine's VIN at 0x80 is enough and the other addresses are
			// not asked.
			if ((productId == ProductId.RalvomexElink) && vins.ContainsKey(0x80))
				return vins;

			foreach (var source in sourceAddressesFound)
			{
				if (!vins.ContainsKey(source))
					SendVinMessageBySourceAddress(vins, source);
			}
			return vins;
		}

		private bool SendVinMessageBySourceAddress(Dictionary<byte, Vin> components, byte sourceAddress)
		{
			var cmd = new byte[] {0x08, 0xAC, 0x00, 0xED, 0x00};
			// For 0x00 the last byte is dropped, giving a four-byte request; any other address
			// sends all five bytes.
			var cmdLength = (short) ((sourceAddress == 0x00) ? cmd.Length - 1 : cmd.Length);
			cmd[2] = sourceAddress;
			var result = client.SendMessage(cmd, cmdLength, 0, 0x01);
			// A nonzero send result returns true, which RequestVin treats as finished.
			if (result != 0) return true;

			var msg = new byte[128];
			var begin = DateTime.Now;
			while ((result = client.ReadMessage(msg, (short) msg.Length, (short) MessageReceiveMode.BlockingMode)) >= 0 &&
					DateTime.Now.Ticks < begin.AddSeconds(1).Ticks)
			{
				// A reply counts when it is longer than eight bytes, has 0xED at index 5 and
				// passes the address filter; for a request to one address, it must also come from
				// that address.
				if (result > 8 && (sourceAddress == 0x00 || msg[4] == sourceAddress)
					&& IsValidAddress(msg[4]) && msg[5] == 0xED)
				{
					// The VIN bytes start at index 7, so a 24-byte reply gives 17 bytes to the
					// parser.
					var bytes = new byte[result - 7];
					Array.Copy(msg, 7, bytes, 0, result - 7);
					if (!components.ContainsKey(msg[4]))
					{
						components.Add(msg[4], CommonParser.GetVin(bytes));
						// A request to one address stops at its first reply. The 0x00 request
						// stops once it holds as many VINs as Monitor found addresses; otherwise
						// it waits out the one-second window and returns false.
						if (sourceAddress != 0x00 || components.Count == sourceAddressesFound.Count)
							return true;
					}
				}
			}
			return false;
		}

		private Dictionary<byte, ComponentInformation> RequestComponentId()
		{
			var cmd = new byte[] {0x08, 0xAC, 0x80, 0xF3, 0x00};
			var components = new Dictionary<byte, ComponentInformation>();
			foreach (var source in sourceAddressesFound)
			{
				cmd[2] = source;
				var result = client.SendMessage(cmd, (short) cmd.Length, 0, 0x01);
				// A failed send returns what was gathered so far and skips the remaining
				// addresses.
				if (result != 0) return components;

				var msg = new byte[128];
				var begin = DateTime.Now;
				ComponentInformation componentInformation = null;
				// Each address gets a null entry first, so an address with no reply within five
				// seconds stays in the result as null.
				components.Add(source, componentInformation);
				while ((result = client.ReadMessage(msg, (short) msg.Length, (short) MessageReceiveMode.BlockingMode)) >= 0 &&
						DateTime.Now.Ticks < begin.AddSeconds(5).Ticks)
				{
					if (result > 8 && IsValidAddress(msg[4]) && msg[5] == 0xF3)
					{
						var bytes = new byte[128];
						// The payload from index 8 is copied into a fixed 128-byte buffer, so the
						// parser sees zeros after the first result - 8 bytes.
						Array.Copy(msg, 8, bytes, 0, result - 8);
						componentInformation = CommonParser.GetComponentId(bytes);
						components[source] = componentInformation;
						break;
					}
				}
			}
			return components;
		}
	}
}
