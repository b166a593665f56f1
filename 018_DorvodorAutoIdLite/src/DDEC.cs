using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorvodor.AutoId.Lite.Common;
using Dorvodor.Xvds;
using Dorvodor.Rp1210.Mobile;

namespace Dorvodor.AutoId.Lite
{
	internal class DDEC
	{
		/// <summary>
		/// This text is stored as the AssociatedMake of each DDEC item.
		/// </summary>
		private const string DDEC_VI_VMAKE = "DDEC6";
		/// <summary>
		/// Each message read begins with a 4-byte timestamp, which is removed before the fields are
		/// parsed.
		/// </summary>
		private const int timestampLength = 4;

		private readonly List<byte> abySessionControlResp = new List<byte>
		{
			0x50,
			0x03
		};

		private readonly IRp1210Client client;
		private readonly List<byte> sourceAddressesFound;
		private readonly List<byte> sourceAddressesToCheck;

		public DDEC(IRp1210Client client)
		{
			sourceAddressesFound = new List<byte>();
			sourceAddressesToCheck = new List<byte>
			{
				// possible DDEC 6 source addresses
				0x00
			};

			this.client = client;
			FoundItems = new List<AutoIdItem>();
		}

		public List<AutoIdItem> FoundItems { get; private set; }

		/// <summary>
		///     Gets the body and chasis source addresses.
		/// </summary>
		/// <value>The body and chasis source addresses.</value>
		public static List<byte> BodyAndChassisSourceAddresses { get; } = new List<byte>
		{
			0x03,
			0x0B, 
			0x17,
			0x19,
			0x21, 
			0x25,
			0x3A,
			0x45,
			0x7F,
			0xEC,
			0xED
		};

		public async Task CheckForDdec6Engine()
		{
			// Filters are added so the adapter passes responses on these two PGNs through to the
			// monitor.
			AddPositivePgnResponseFilter(0xDA00);
			AddPositivePgnResponseFilter(0xEE00);
			var cancellationTokenSource = new CancellationTokenSource();
			// The monitor starts before any request is sent so it cannot miss the reply.
			var monitorTask = Task.Run(() => Monitor(cancellationTokenSource.Token));
			var byDiagSessControlReq = new List<byte>
			{
				0x00, 0xDA, 0x00, 0x06, 0xF1, 0x00, 0x02, 0x10, 0x03, 0x00, 0x00, 0x00, 0x00, 0x00
			};

			foreach (var sourceAddress in sourceAddressesToCheck)
			{
				// now that we include the 2 extra bytes at the beginning, the DA becomes index 5
				byDiagSessControlReq[5] = sourceAddress;
				// try up to 2 times to get a response
				byte tryNumber = 0;
				// Each address gets up to 2 sends with a 2-second wait after each, so a silent
				// address takes about 4 seconds.
				while (tryNumber < 2)
				{
					// send the diagbased session control request
					var sendResult = client.SendMessage(byDiagSessControlReq.ToArray(), (short) byDiagSessControlReq.Count, 0,
						0);
					// if couldn't send, move to next source
					if (sendResult != 0)
						break;

					// give the monitor a chance to work
					await Task.Delay(2000);
					tryNumber++;
				}
				// break out of source address loop if successful get a response
				if (FoundItems.Count > 0)
					break;
			}

			// stop the monitor and cleanup
			cancellationTokenSource.Cancel();
			// Cancellation is only checked between reads, so if no message arrives a blocking read
			// may outlast this wait; the monitor then exits after its next read.
			await Task.WhenAny(monitorTask, Task.Delay(2000));
		}

		private void AddDdecModuleToAutoID(byte sourceAddress)
		{
			var autoIdItem = new AutoIdItem
			{
				ApplicationName = "DDEC 6, 10, 13",
					AssociatedMake = DDEC_VI_VMAKE,
					EcuId = sourceAddress,
					ModuleId = 1051,
					Channel = 1,
					EcuLongName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
					EcuShortName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
					IsCritical = true,
					IsVisible = true,
					Vin = string.Empty,
					Protocol = client.Protocol.ConvertProtocol(),
					FamilyIndex = (short) (0x2100 | sourceAddress),
					ParentModuleId = 0
			};
			FoundItems.Add(autoIdItem);
		}

		private void Monitor(object state)
		{
			var cancellationToken = (CancellationToken) state;
			short result = 0;
			var readMessage = new byte[128];
			var msg = new byte[128];
			while (!cancellationToken.IsCancellationRequested)
			{
				// Only a positive return counts as a message; zero or a negative error code is
				// skipped and the loop keeps polling.
				if ((result =
					client.ReadMessage(readMessage, (short) readMessage.Length, (short) MessageReceiveMode.BlockingMode)) > 0)
				{
					if (cancellationToken.IsCancellationRequested)
						break;

					// remove timestamp from length and shift bytes by timestamp size
					Array.Copy(readMessage, timestampLength, msg, 0, result - timestampLength);
					result -= timestampLength;

					if (result > 8)
					{
						// msg[4] is the source address of the responder once the timestamp is
						// removed.
						if (sourceAddressesToCheck.Contains(msg[4]))
						{
							if (!sourceAddressesFound.Contains(msg[4]))
							{
								// msg[5] of 0xF1 and the reply bytes 0x50 0x03 together mark a
								// positive response to the session control request.
								if (result > 8 && msg[5] == 0xF1 &&
									abySessionControlResp[0] == msg[7] && abySessionControlResp[1] == msg[8])
								{
									if (!sourceAddressesFound.Contains(msg[4]))
									{
										AddDdecModuleToAutoID(msg[4]);
										sourceAddressesFound.Add(msg[4]);
									}
								}

								// The monitor stops once every address being checked has answered.
								if (sourceAddressesFound.Count == sourceAddressesToCheck.Count)
								{
									break;
								}
							}
						}
					}
				}
			}
		}

		private short AddPositivePgnResponseFilter(ulong pgn)
		{
			// The PGN is written low byte first into 3 bytes; for 0xDA00 that gives 0x00, 0xDA,
			// 0x00.
			var pgnBytes = new byte[]
			{
				0x01, (byte) (pgn & 0xFF), (byte) ((pgn >> 8) & 0xFF), (byte) ((pgn >> 16) & 0xFF), 0x00, 0x00, 0x00
			};
			return client.SendCommand(4, pgnBytes, (short) pgnBytes.Length);
		}
	}
}
