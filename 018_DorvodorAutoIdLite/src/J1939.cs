/*
 * Discovers the modules on a J1939 bus through an RP1210 client and turns them into AutoIdItem
 * entries in FoundItems. The caller connects first; Query then initializes the vendor API and runs
 * Scan on a worker task, which either listens for bus traffic after an address-claim request
 * (Monitor) or, in manufacturer-identification mode, asks only the engine for its component
 * identification. Source addresses seen go into sourceAddressesFound, which RequestVin, the DTNA
 * check and CreateAutoIdItems read in that order. ConnectedEngine, set from the engine's reported
 * make or from the DDEC probe, decides which item type is built and which addresses are dropped.
 * Each receive loop relies on PGN filters installed on the client before its request is sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorvodor.AutoId.Lite.Common;
using Dorvodor.Rp1210.Mobile;
using Dorvodor.Vehicle;
using Dorvodor.Vehicle.DTNA;
using Dorvodor.Xvds;

namespace Dorvodor.AutoId.Lite
{
    /// <summary>
    /// State carries across calls: sourceAddressesFound is cleared only by Connect and Dispose,
    /// while FoundItems is created once and never cleared, so a second scan on the same instance
    /// adds to earlier results, skipping EcuIds already present.
    /// </summary>
    public class J1939 : IProtocolBusScan, IDisposable
    {
        /// <summary>
        /// Command numbers passed to client.SendCommand; the filter command (4) carries the 7-byte
        /// payload built in AddPositivePgnResponseFilter.
        /// </summary>
        private const short NetworkStatusIndicationCommand = 215;
        private const short ResetWarningLampCommand = 19;
        private const short AddPgnFilterCommand = 4;

        /// <summary>
        /// PGNs this class requests or filters for; each goes on the wire as three bytes, low byte
        /// first, e.g. VehicleIdentificationPgn 65260 = 0xFEEC becomes EC FE 00.
        /// </summary>
        private const ulong AcknowledgmentPgn = 59392;
        private const ulong AddressClaimedPgn = 60928;
        private const ulong ElectronicEngineController2Pgn = 61443;
        private const ulong ElectronicEngineController1Pgn = 61444;
        private const ulong ActiveDiagnosticTroubleCodesPgn = 65226;
        private const ulong ComponentIdentificationPgn = 65259;
        private const ulong VehicleIdentificationPgn = 65260;

        /// <summary>
        /// Byte offsets into the buffer filled by client.ReadMessage: the PGN sits at 4 to 6 low
        /// byte first, the sender at 8, and payload starts at 10. Every check that reads index N
        /// first requires the returned length to exceed N.
        /// </summary>
        private const int PgnLowByteIndex = 4;
        private const int PgnMidByteIndex = 5;
        private const int PgnHighByteIndex = 6;
        private const int SourceAddressIndex = 8;
        /// <summary>
        /// In an acknowledgment message the control byte is the first payload byte (10) and the
        /// acknowledged PGN lies at 14 to 16; NegativeAcknowledgment = 1 matches the order of
        /// SaeJ1939Definitions.J1939AcknowledgementControlValues.
        /// </summary>
        private const int AcknowledgmentControlIndex = 10;
        private const int AcknowledgedPgnLowByteIndex = 14;
        private const int AcknowledgedPgnMidByteIndex = 15;
        private const int AcknowledgedPgnHighByteIndex = 16;
        private const byte NegativeAcknowledgment = 1;

        /// <summary>
        /// EngineAddress and GlobalAddress share values with J1939GlobalSourceAddresses Engine1 (0)
        /// and GlobalRequest (0xFF); ServiceToolAddress is written as the requester in every
        /// request this class builds.
        /// </summary>
        private const byte EngineAddress = 0;
        private const byte ServiceToolAddress = 0xF9;
        private const byte GlobalAddress = 0xFF;

        /// <summary>
        /// FamilyIndex is EngineFamilyIndex ORed with the source address, so 0x0B gives 0x210B
        /// (8459) and 0xFF gives 0x21FF, which still fits a short. HdsModuleId is used for HDS, JCB
        /// and Deere items, TorlalorModuleId only for Torlalor items.
        /// </summary>
        private const short HdsModuleId = 1002;
        private const short TorlalorModuleId = 1350;
        private const int EngineFamilyIndex = 0x2100;

        /// <summary>
        /// Only DorvodorFirstLink uses this list to filter responders, through IsValidAddress.
        /// Every other product accepts any source address.
        /// </summary>
        private readonly List<byte> validAddresses = new List<byte>
        {
            0x00, //0 Engine
            0x01, //1 Turbo
            0x03, //3 Transmission
            0x0B, //11 Brake System (Front Axle)
            0x0C, //12 Brake Steer
            0x0D, //13 Brake Drive (Middle Axle (For three axle tractors))
            0x0E, //14 Brake Drive (Rear Axle)
            0x3D, //61 Exhaust Emission Controller (EECU)
            0xBA, //186 Trailer 3 Control (ABS)
            0xC2, //194 Trailer 2 Control (ABS)
            0xCA, //202 Trailer 1 Control (ABS)
        };
        /// <summary>
        /// Addresses dropped once the engine is known to be DDEC6: removed from
        /// sourceAddressesFound in CheckVinsForDtnaVehicle and skipped as VIN keys in
        /// CreateAutoIdItems.
        /// </summary>
        private readonly List<byte> ddecSourceAddressesToRemove = new List<byte> { 0x01, 0x3D };

        private readonly IRp1210Client client;
        private readonly ProductId productId;
        /// <summary>
        /// Distinct source addresses seen in the current session, in order of first reply; filled
        /// by Monitor or by the manufacturer-identification path of Scan.
        /// </summary>
        private List<byte> sourceAddressesFound = new List<byte>();
        /// <summary>
        /// Set by Query before the task starts and read by Scan and AddFoundSourceAddress to choose
        /// the request path and the item type.
        /// </summary>
        private AutoIdScanMode currentScanMode;

        public J1939(ProductId productId, IRp1210Client client)
        {
            this.client = client;
            this.productId = productId;
            ConnectedEngine = ModuleTypes.EngineType_Enum.ET_None;
        }

        public bool Connected
        {
            get
            {
                // Scan checks this before sending anything and throws when it is false.
                return client != null && client.Connected;
            }
        }

        /// <summary>
        /// Created lazily by Scan and only appended to or updated; DDEC items, DTNA items and VIN
        /// updates all land here.
        /// </summary>
        public List<AutoIdItem> FoundItems { get; private set; }
        /// <summary>
        /// ET_None after construction and after each InializeClient; set to ET_Torlalor or ET_DDEC6
        /// by SendAndHandleComponentRequest from the reported make, or to ET_DDEC6 by DdecScan.
        /// </summary>
        public ModuleTypes.EngineType_Enum ConnectedEngine { get; private set; }

        #region Methods

        /// <summary>
        /// Resets the engine type on every call, then initializes the vendor API only when it is
        /// not yet initialized; a nonzero result from Initialize throws with the code in the
        /// message.
        /// </summary>
        public void InializeClient()
        {
            ConnectedEngine = ModuleTypes.EngineType_Enum.ET_None;

            if (client.Vendor.Initialized)
            {
                return;
            }

            var result = client.Vendor.Initialize();

            if (result != 0)
            {
                throw new Exception(string.Format("Error initializing RP1210 API: {0}", result));
            }
        }

        /// <summary>
        /// Clears addresses left from any earlier session before opening; results 0 through 127
        /// count as success, and anything else, negatives included, is thrown as an
        /// Rp1210Exception.
        /// </summary>
        public void Connect()
        {
            sourceAddressesFound.Clear();

            var result = client.Connect(0, 8192, 8192, 0);

            if (result < 0 || result > 127)
            {
                throw new Rp1210Exception(result);
            }
        }

        /// <summary>
        /// Does nothing when the client is not connected, so both Query and Dispose can call it.
        /// </summary>
        public void Disconnect()
        {
            if (client.Connected)
            {
                client.Disconnect();
            }
        }

        /// <summary>
        /// Does not connect: Connect must have succeeded beforehand or Scan throws inside the task.
        /// The mode is stored before Task.Run so the scan sees it. If any step throws, the task
        /// faults and Disconnect is not reached; otherwise it completes with 1.
        /// </summary>
        public Task<int> Query(AutoIdScanMode scanMode)
        {
            currentScanMode = scanMode;

            return Task.Run(async () =>
            {
                InializeClient();

                await Scan();

                Disconnect();

                return 1;
            });
        }

        public async Task Scan()
        {
            if (!Connected) throw new Rp1210Exception(128, "J1939 Client Not Connected, call connect before starting scan.");
            if (FoundItems == null) FoundItems = new List<AutoIdItem>();


            byte[] cmdLedOn = { 0x01, 0xFA };
            client.SendCommand(NetworkStatusIndicationCommand, cmdLedOn, (short)cmdLedOn.Length);

            // Other modes discover modules by listening; manufacturer identification queries only
            // address 0 and records it, with its make, just when a component reply arrives.
            if (currentScanMode != AutoIdScanMode.ManufacturerIdentification)
            {
                Monitor();
            }
            else // manufacturer identification scan. Only ask the engine
            {
                var componentId = SendAndHandleComponentRequest(EngineAddress);
                if (componentId != null)
                {
                    AddFoundSourceAddress(EngineAddress, componentId.Make);
                    // Needed because SendAndHandleComponentRequest does not touch
                    // sourceAddressesFound; without it the count check below would end the scan.
                    this.sourceAddressesFound.Add(EngineAddress);
                }
            }

            // Nothing answered, so VIN requests and item creation are skipped.
            if (sourceAddressesFound.Count == 0)
            {
                return;
            }

            // The DDEC probe runs only for RalvomexElink and only when the engine address
            // answered.
            if (productId == ProductId.RalvomexElink && sourceAddressesFound.Contains(EngineAddress))
            {
                await PerformDdecScan();
            }

            // VINs are gathered after the DDEC probe, so CheckVinsForDtnaVehicle and
            // CreateAutoIdItems see the final ConnectedEngine.
            var vins = GetVins();

            CreateAutoIdItems(vins);
        }

        #endregion

        #region DTNA Scan Methods
        /// <summary>
        /// DdecScan runs only when the make did not identify Torlalor, meaning the engine is unknown
        /// or already DDEC6.
        /// </summary>
        private async Task PerformDdecScan()
        {
            //Define what it is connected to
            SendAndHandleComponentRequest(EngineAddress);
            
            //Send the DDEC request
            if (ConnectedEngine == ModuleTypes.EngineType_Enum.ET_None ||
                ConnectedEngine == ModuleTypes.EngineType_Enum.ET_DDEC6)
            {
                // Can only leave ConnectedEngine as it is or set it to ET_DDEC6.
                await DdecScan();
            }

        }

        /// <summary>
        /// RequestVin fills the map; for RalvomexElink the DTNA check may then add DTNA items and
        /// trim sourceAddressesFound before CreateAutoIdItems reads it.
        /// </summary>
        private Dictionary<byte, Vin> GetVins()
        {
            var vins = RequestVin();

            if (productId == ProductId.RalvomexElink)
            {
                CheckVinsForDtnaVehicle(vins);
            }

            return vins;
        }

        /// <summary>
        /// Only the engine's entry (key 0) with a VIN that DtnaVin.IsDtnaVin accepts triggers
        /// anything. Found addresses listed in DDEC.BodyAndChassisSourceAddresses then get items
        /// with make "DTNA", and because AddFoundSourceAddress skips existing EcuIds,
        /// CreateAutoIdItems does not replace them with blank-make items.
        /// </summary>
        private void CheckVinsForDtnaVehicle(Dictionary<byte, Vin> vins)
        {
            foreach (var vin in vins)
            {
                if (vin.Key == EngineAddress && DtnaVin.IsDtnaVin(vin.Value.VinString))
                {
                    foreach (var sourceAddress in sourceAddressesFound)
                    {
                        if (DDEC.BodyAndChassisSourceAddresses.Contains(sourceAddress))
                        {
                            AddFoundSourceAddress(sourceAddress, "DTNA");
                        }
                    }

                    if (ConnectedEngine == ModuleTypes.EngineType_Enum.ET_DDEC6)
                    {
                        // Runs after the loop over sourceAddressesFound has ended, so the list is
                        // not changed while being enumerated; removing 0x01 and 0x3D keeps
                        // CreateAutoIdItems from building items for them.
                        sourceAddressesFound.RemoveAll(sourceAddress => ddecSourceAddressesToRemove.Contains(sourceAddress));
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// The DDEC probe uses the same client; any items it finds mark the engine as DDEC6 and are
        /// appended before the generic items, so AddFoundSourceAddress later skips every address
        /// whose EcuId they already use.
        /// </summary>
        private async Task DdecScan()
        {
            //Find the Ddec engine
            DDEC ddec = new DDEC(client);
            await ddec.CheckForDdec6Engine();

            if (ddec.FoundItems.Count > 0)
            {
                ConnectedEngine = ModuleTypes.EngineType_Enum.ET_DDEC6;

                FoundItems.AddRange(ddec.FoundItems);
            }
        }
        #endregion 
        #region Private Helper Methods

        #region FoundItem Helpers

        /// <summary>
        /// Builds one item per found address first, then merges VINs in, so a VIN from an address
        /// without an item gets a new HDS J1939 item. With a DDEC6 engine, VINs keyed 0x01 or 0x3D
        /// are dropped.
        /// </summary>
        private void CreateAutoIdItems(Dictionary<byte, Vin> vins)
        {
            foreach (byte sourceAddress in sourceAddressesFound)
            {
                AddFoundSourceAddress(sourceAddress);
            }

            foreach (var vin in vins)
            {
                if (ConnectedEngine == ModuleTypes.EngineType_Enum.ET_DDEC6 && ddecSourceAddressesToRemove.Contains(vin.Key))
                {
                    continue;
                }
                AddOrUpdateFoundVinItem(vin);
            }
        }

        /// <summary>
        /// Returns unchanged when any item already has this EcuId, so the first item created for an
        /// address wins. The scan mode picks the factory; in manufacturer-identification mode only
        /// address 0 can become a Torlalor item. Any exception while building the item is swallowed
        /// and the address gets no item.
        /// </summary>
        private void AddFoundSourceAddress(byte sourceAddress, string makeString="")
        {
            try
            {
                foreach (var item in FoundItems)
                {
                    if (item.EcuId == sourceAddress)
                    {
                        return;
                    }
                }

                if (currentScanMode == AutoIdScanMode.Jcb)
                {
                    FoundItems.Add(CreateNewJcbItem(sourceAddress, "", "JCB"));
                } 
                else if (currentScanMode == AutoIdScanMode.Deere){
                    FoundItems.Add(CreateNewDeereItem(sourceAddress, "", "DEERE"));
                }
                else if (currentScanMode == AutoIdScanMode.ManufacturerIdentification && sourceAddress == EngineAddress)
                {
                    
                    if (ConnectedEngine == ModuleTypes.EngineType_Enum.ET_Torlalor)
                    {
                        FoundItems.Add(CreateNewTorlalorItem(sourceAddress, makeString));
                    }
                    else
                    {
                        FoundItems.Add(CreateNewHdsJ1939Item(sourceAddress,"",makeString));

                    }

                }
                else
                {
                    FoundItems.Add(CreateNewHdsJ1939Item(sourceAddress, "", makeString));
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Names come from the Welvelia description lookup and fall back to the generic description
        /// when it returns null; the Deere path passes "DEERE" as make and an empty VIN.
        /// </summary>
        private AutoIdItem CreateNewDeereItem(byte sourceAddress, string vin = "", string makeString = "", string modelString = "")
        {
            return new AutoIdItem
            {
                ApplicationName = "DEERE",
                Channel = 1,
                EcuId = sourceAddress,
                EcuLongName = ModuleDescriptions.GetWelveliaModuleDescription(client.Protocol, sourceAddress, true) ??
                              ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                EcuShortName = ModuleDescriptions.GetWelveliaModuleDescription(client.Protocol, sourceAddress, false) ??
                               ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                IsCritical = true,
                IsVisible = true,
                ModuleId = HdsModuleId,
                Vin = string.IsNullOrEmpty(vin) ? string.Empty : vin,
                Protocol = Conversions.ConvertProtocol(client.Protocol),
                FamilyIndex = (short)(EngineFamilyIndex | sourceAddress),
                ParentModuleId = 0,
                ReceivedMake = (String.IsNullOrEmpty(makeString)) ? string.Empty : makeString,
                ReceivedModel = modelString
            };
        }

        /// <summary>
        /// Same shape as CreateNewDeereItem but with the Melvalin lookup and no ReceivedModel.
        /// </summary>
        private AutoIdItem CreateNewJcbItem(byte sourceAddress, string vin = "", string makeString = "")
        {
            return new AutoIdItem
            {
                ApplicationName = "JCB",
                Channel = 1,
                EcuId = sourceAddress,
                EcuLongName = ModuleDescriptions.GetMelvalinModuleDescription(client.Protocol, sourceAddress, true) ??
                              ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                EcuShortName = ModuleDescriptions.GetMelvalinModuleDescription(client.Protocol, sourceAddress, false) ??
                               ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                IsCritical = true,
                IsVisible = true,
                ModuleId = HdsModuleId,
                Vin = string.IsNullOrEmpty(vin) ? string.Empty : vin,
                Protocol = Conversions.ConvertProtocol(client.Protocol),
                FamilyIndex = (short)(EngineFamilyIndex | sourceAddress),
                ParentModuleId = 0,
                ReceivedMake = (String.IsNullOrEmpty(makeString))? string.Empty : makeString
            };
        }

        /// <summary>
        /// Created with an empty VIN; AddOrUpdateFoundVinItem may fill it in later.
        /// </summary>
        private AutoIdItem CreateNewTorlalorItem(byte sourceAddress, string makeString="")
        {
            return new AutoIdItem
            {
                ApplicationName = "Torlalor",
                Channel = 1,
                EcuId = sourceAddress,
                EcuLongName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                EcuShortName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                IsCritical = true,
                IsVisible = true,
                ModuleId = TorlalorModuleId,
                Vin = String.Empty,
                Protocol = Conversions.ConvertProtocol(client.Protocol),
                FamilyIndex = (short)(EngineFamilyIndex | sourceAddress),
                ParentModuleId = 0,
                ReceivedMake = (String.IsNullOrEmpty(makeString)) ? string.Empty : makeString
            };
        }

        /// <summary>
        /// Default item type, also built for VINs from addresses that have no item yet.
        /// </summary>
        private AutoIdItem CreateNewHdsJ1939Item(byte sourceAddress, string vin = "", string makeString = "")
        {
            AutoIdItem newItem = new AutoIdItem
            {
                ApplicationName = "HDS J1939",
                Channel = 1,
                EcuId = sourceAddress,
                EcuLongName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                EcuShortName = ModuleDescriptions.GetModuleDescription(client.Protocol, sourceAddress),
                IsCritical = true,
                IsVisible = true,
                ModuleId = HdsModuleId,
                Vin = string.IsNullOrEmpty(vin) ? string.Empty : vin,
                Protocol = Conversions.ConvertProtocol(client.Protocol),
                FamilyIndex = (short)(EngineFamilyIndex | sourceAddress),
                ParentModuleId = 0,
                ReceivedMake = (String.IsNullOrEmpty(makeString)) ? string.Empty : makeString
            };

            // Address 127 (0x7F, LastReservedGlobal in J1939GlobalSourceAddresses) gets fixed
            // camera names only with a DDEC6 engine; otherwise the generic description stands.
            if (newItem.EcuId == 127 && ConnectedEngine == ModuleTypes.EngineType_Enum.ET_DDEC6)
            {
                newItem.EcuLongName = "Multi Purpose Camera";
                newItem.EcuShortName = "Camera";
                

            }
            return newItem;
        }

        /// <summary>
        /// Sends a global component-identification request and listens for up to 5 seconds,
        /// recording each new valid responder in sourceAddressesFound; in
        /// manufacturer-identification mode the first new reply from address 0 ends the loop.
        /// </summary>
        private void RequestComponentId()
        {
            byte[] cmdNoVisualIndicators =
            {
                0xF9,
                0x00,
                0x00,
                0x01,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00
            };
            // The lamp command is sent before the request, as in Monitor and
            // SetupPgnRequestCommands.
            client.SendCommand(ResetWarningLampCommand, cmdNoVisualIndicators, (short) cmdNoVisualIndicators.Length);

            var result = SendPgnRequest(ComponentIdentificationPgn);

            DateTime startTime = DateTime.Now;

            var response = new byte[128];

            // The deadline is checked only after each read returns, so the loop ends on a negative
            // read result or once a read returns after 5 seconds, and that last message is not
            // processed.
            while ((result = client.ReadMessage(response, (short) response.Length, 1)) >= 0 &&
                   DateTime.Now.Ticks < startTime.AddSeconds(5).Ticks)
            {
                if (result > 8 && IsValidAddress(response[SourceAddressIndex]) &&
                    !sourceAddressesFound.Contains(response[SourceAddressIndex]))
                {
                    sourceAddressesFound.Add(response[SourceAddressIndex]);
                    if (currentScanMode == AutoIdScanMode.ManufacturerIdentification && response[SourceAddressIndex] == 0)
                    {
                        CommonParser.GetComponentId(response);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Filters for three broadcast PGNs are added beside the address-claim filter that
        /// SendPgnRequest installs, so both claim replies and ordinary traffic on those PGNs reveal
        /// modules within the 5-second window.
        /// </summary>
        private void Monitor()
        {
            short result = 0;

            var cmdLedOn = new byte[] {0x01, 0xFA};
            result = client.SendCommand(NetworkStatusIndicationCommand, cmdLedOn, (short) cmdLedOn.Length);

            var cmdNoVisualIndicators = new byte[]
            {
                0xF9,
                0x00,
                0x00,
                0x01,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00
            };
            result = client.SendCommand(ResetWarningLampCommand, cmdNoVisualIndicators, (short) cmdNoVisualIndicators.Length);

            
            AddPositivePgnResponseFilter(ElectronicEngineController2Pgn);
            AddPositivePgnResponseFilter(ElectronicEngineController1Pgn);
            AddPositivePgnResponseFilter(ActiveDiagnosticTroubleCodesPgn);
                                   
            result = SendPgnRequest(AddressClaimedPgn);

            // A nonzero send result ends discovery with nothing recorded, and Scan then returns
            // early.
            if (result != 0)
                return;

            DateTime startTime = DateTime.Now;

            var response = new byte[128];

            while ((result = client.ReadMessage(response, (short) response.Length, 1)) >= 0 &&
                   DateTime.Now.Ticks < startTime.AddSeconds(5).Ticks)
            {
                // A length above 8 ensures byte 8, the sender, was received; any received message
                // counts, not only address-claim replies.
                if (result > 8 && IsValidAddress(response[SourceAddressIndex]) &&
                    !sourceAddressesFound.Contains(response[SourceAddressIndex]))
                {
                    sourceAddressesFound.Add(response[SourceAddressIndex]);

                    // On DorvodorFirstLink every address in the list has been seen at this point,
                    // so listening longer cannot add anything.
                    if (productId == ProductId.DorvodorFirstLink && sourceAddressesFound.Count == validAddresses.Count)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a filter for the PGN, then sends a 9-byte request from ServiceToolAddress to
        /// GlobalAddress: four fixed header bytes, source, destination and the PGN low byte first,
        /// so 65259 (0xFEEB) ends in EB FE 00. The destination is always global, so callers filter
        /// replies by sender.
        /// </summary>
        private short SendPgnRequest(ulong pgn)
        {
            AddPositivePgnResponseFilter(pgn);
            byte[] request = {0x00, 0xEA, 0x00, 0x06, ServiceToolAddress, GlobalAddress, (byte) (pgn & 0xFF), (byte) (pgn >> 8 & 0xFF), (byte) (pgn >> 16 & 0xFF)};

            return client.SendMessage(request, (short)request.Length, 0, 1);
        }

        /// <summary>
        /// Payload is 0x01, the PGN's three bytes low first, then three zero bytes;
        /// AddressClaimedPgn 60928 (0xEE00) gives 01 00 EE 00 00 00 00.
        /// </summary>
        private short AddPositivePgnResponseFilter(ulong pgn )
        {
            byte[] pgnBytes = { 0x01, (byte) (pgn & 0xFF), (byte) (pgn >> 8 & 0xFF), (byte) (pgn >> 16 & 0xFF), 0x00, 0x00, 0x00 };

            return client.SendCommand(AddPgnFilterCommand, pgnBytes, (short)pgnBytes.Length);
        }

        /// <summary>
        /// Updates the last item with this EcuId when one exists; writing the item back keeps the
        /// change even if AutoIdItem is a value type. Any exception while creating a new item is
        /// swallowed.
        /// </summary>
        private void AddOrUpdateFoundVinItem(KeyValuePair<byte, Vin> vin)
        {
            var foundItemIndex = FoundItems.FindLastIndex(item => item.EcuId == vin.Key);

            if (foundItemIndex >= 0)
            {
                AutoIdItem item = FoundItems[foundItemIndex];
                item.Vin = vin.Value.VinString;
                FoundItems[foundItemIndex] = item;
                return;
            }
            try
            {
                FoundItems.Add(CreateNewHdsJ1939Item(vin.Key, vin.Value.VinString));
            }
            catch (Exception)
            {
            }
        }

        private bool IsValidAddress(byte address)
        {
            // Returns true for every address unless the product is DorvodorFirstLink.
            return !(productId == ProductId.DorvodorFirstLink && !validAddresses.Contains(address));            
        }


        /// <summary>
        /// Returns an empty map without any traffic when nothing was found. Otherwise one global
        /// request collects VINs from every responder, then addresses 0 and 1 that stayed silent
        /// get a destination-specific request; other silent addresses get no entry.
        /// </summary>
        private Dictionary<byte, Vin> RequestVin()
        {
            // Request VIN as a destination specific request
            Dictionary<byte, Vin> vins = new Dictionary<byte, Vin>();

            if (sourceAddressesFound.Count == 0)
            {
                return vins;
            }

            // The VIN and acknowledgment filters must be in place before the global request, since
            // SendAndHandleVinRequest adds none itself.
            SetupPgnRequestCommands(VehicleIdentificationPgn);

            SendAndHandleVinRequest(GlobalAddress, ref vins);

            foreach (var sourceAddress in sourceAddressesFound)  // Uses the found source addresses from the monitor data step
            {
                if (!vins.ContainsKey(sourceAddress))
                {
                    if (sourceAddress == 0 || sourceAddress == 1)
                            //NOTE: Please update if other sources start responding to global request
                    {
                        SendAndHandleVinRequest(sourceAddress, ref vins);
                    }
                    
                }
            }

            return vins;
        }
        #region Helper Methods
        /// <summary>
        /// The request always goes to the global address; sourceAddress only filters replies, and
        /// GlobalAddress accepts any valid sender. Returns null if the send fails, a matching NACK
        /// arrives, or 2 seconds pass without a component reply; otherwise the first component
        /// reply decides the result and, for makes "CMMNS" or "DTDSC" in any letter case,
        /// ConnectedEngine.
        /// </summary>
        private ComponentInformation SendAndHandleComponentRequest(byte sourceAddress)
        {
            ComponentInformation componentInfo = null;
            var result = SendPgnRequest(ComponentIdentificationPgn);

            if (result != 0)
                return null;

            var response = new byte[128];

            DateTime endOfRequestTime = DateTime.Now.AddSeconds(2);

            while ((result = client.ReadMessage(response, (short) response.Length, 1)) >= 0 &&
                   DateTime.Now.Ticks < endOfRequestTime.Ticks)
            {
                // Messages of 8 bytes or fewer are not filtered here, but they fail the length
                // checks below.
                if (result > 8 &&
                    (!IsValidAddress(response[SourceAddressIndex]) ||
                     (sourceAddress != GlobalAddress && response[SourceAddressIndex] != sourceAddress)))
                {
                    continue;
                }

                //Check for the PGN 65259
                if (result > 12 && response[PgnLowByteIndex] == (byte)(ComponentIdentificationPgn & 0xFF) &&
                               response[PgnMidByteIndex] == (byte)(ComponentIdentificationPgn >> 8 & 0xFF) &&
                               response[PgnHighByteIndex] == 0)
                {
                    //Parse out the Component Information
                    var componentInfoData = new byte[result - 10];
                    // Payload runs from byte 10 to the end of the message, so a 40-byte message
                    // yields 30 bytes of '*'-separated text.
                    Array.Copy(response, 10, componentInfoData, 0, result - 10);

                    componentInfo = CommonParser.GetComponentId(componentInfoData);

                    // Needs to set Engine Information
                    
                    if (componentInfo.Make.Equals("CMMNS", StringComparison.OrdinalIgnoreCase))
                    {
                        ConnectedEngine = ModuleTypes.EngineType_Enum.ET_Torlalor;
                        break;
                    }

                    if (componentInfo.Make.Equals("DTDSC", StringComparison.OrdinalIgnoreCase))
                    {
                        ConnectedEngine = ModuleTypes.EngineType_Enum.ET_DDEC6;
                        break;
                    }

                    // Any other make leaves ConnectedEngine unchanged; only the first component
                    // reply is used.
                    break;
                }
                //Check for the NACKS from the NACK detection PGN
                if (result > 16 && sourceAddress != GlobalAddress && response[PgnLowByteIndex] == (byte)(AcknowledgmentPgn & 0xFF) &&
                                response[PgnMidByteIndex] == (byte)(AcknowledgmentPgn >> 8 & 0xFF) &&
                                response[PgnHighByteIndex] == 0 &&
                                response[AcknowledgmentControlIndex] == NegativeAcknowledgment &&
                                response[AcknowledgedPgnLowByteIndex] == (byte)(ComponentIdentificationPgn & 0xFF) &&
                                response[AcknowledgedPgnMidByteIndex] == (byte)(ComponentIdentificationPgn >> 8 & 0xFF) &&
                                response[AcknowledgedPgnHighByteIndex] == 0)
                {
                    // Break from while loop and return null value indicating that no component data sent
                    break;
                }
            }

            return componentInfo;
        }

        /// <summary>
        /// Request bytes EC FE 00 are VehicleIdentificationPgn 65260 (0xFEEC) low byte first, sent
        /// to sourceAddress. A global request keeps reading until the 2-second deadline so several
        /// modules can answer; a specific request ends early on a NACK.
        /// </summary>
        private void SendAndHandleVinRequest(byte sourceAddress,ref Dictionary<byte, Vin> vins)
        {
            byte[] request = { 0x00, 0xEA, 0x00, 0x06, ServiceToolAddress, sourceAddress, 0xEC, 0xFE, 0x00 };
            var result = client.SendMessage(request, (short)request.Length, 0, 1);

            if (result != 0)
                return;
            
            var response = new byte[128];

            DateTime endOfRequestTime = DateTime.Now.AddSeconds(2);

            while ((result = client.ReadMessage(response, (short) response.Length, 1)) >= 0 &&
                   DateTime.Now.Ticks < endOfRequestTime.Ticks)
            {
                if (result > 8 &&
                    (!IsValidAddress(response[SourceAddressIndex]) ||
                     (sourceAddress != GlobalAddress && response[SourceAddressIndex] != sourceAddress)))
                {
                    continue;
                }
                

                //Check for the Vin PGN
                if (result > 12 && response[PgnLowByteIndex] == (byte)(VehicleIdentificationPgn & 0xFF) &&
                               response[PgnMidByteIndex] == (byte)(VehicleIdentificationPgn >> 8 & 0xFF) &&
                               response[PgnHighByteIndex] == 0)
                {
                    //Parse out the Vin
                    var vinData = GetJ1939DataPacket(result, response);

                    var vinInformation = CommonParser.GetVin(vinData);

                    // A repeated VIN from the same sender is ignored and the first one stays.
                    if (!vins.ContainsKey(response[SourceAddressIndex]))
                    {
                        vins.Add(response[SourceAddressIndex], vinInformation);
                    }
                }
                //Check for the NACKS from the NACK detection PGN
                else if (result > 16 && sourceAddress != GlobalAddress && response[PgnLowByteIndex] == (byte)(AcknowledgmentPgn & 0xFF) &&
                                response[PgnMidByteIndex] == (byte)(AcknowledgmentPgn >> 8 & 0xFF) &&
                                response[PgnHighByteIndex] == 0 &&
                                response[AcknowledgmentControlIndex] == NegativeAcknowledgment &&
                                response[AcknowledgedPgnLowByteIndex] == (byte)(VehicleIdentificationPgn & 0xFF) &&
                                response[AcknowledgedPgnMidByteIndex] == (byte)(VehicleIdentificationPgn >> 8 & 0xFF) &&
                                response[AcknowledgedPgnHighByteIndex] == 0)
                {
                    // A NACK from a sender that already supplied a VIN leaves the map as it is;
                    // otherwise an empty VIN is recorded so the address still gets an entry.
                    if (vins.ContainsKey(response[SourceAddressIndex]))
                        break;

                    vins.Add(response[SourceAddressIndex], new Vin {VinString = string.Empty});

                    // Break from while loop and return null Vin Information indicating that no vin data sent
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the payload from offset 10 to the end of the message; callers use it only when
        /// the length exceeds 12, so at least 3 bytes come back.
        /// </summary>
        private static byte[] GetJ1939DataPacket(short result, byte[] response)
        {
            var vinData = new byte[result - 10];
            Array.Copy(response, 10, vinData, 0, result - 10);

            return vinData;
        }

        /// <summary>
        /// Sends the lamp command, adds filters for the given PGN and for acknowledgments so NACKs
        /// reach the receive loops, then sends the network status command; it sends no request
        /// itself.
        /// </summary>
        private void SetupPgnRequestCommands(ulong pgn)
        {
            byte[] cmdNoVisualIndicators =
            {
                0xF9,
                0x00,
                0x00,
                0x01,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00
            };

            client.SendCommand(ResetWarningLampCommand, cmdNoVisualIndicators, (short) cmdNoVisualIndicators.Length);

            AddPositivePgnResponseFilter(pgn); // PGN DIS
            AddPositivePgnResponseFilter(AcknowledgmentPgn); // Add NACK Detection PGN
            
            byte[] cmdLedOn = { 0x01, 0xFA };
            client.SendCommand(NetworkStatusIndicationCommand, cmdLedOn, (short)cmdLedOn.Length);
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// FoundItems is left intact, so results stay readable after disposal.
        /// </summary>
        public void Dispose()
        {
            if (client.Connected)
                Disconnect();

            sourceAddressesFound.Clear();
        }
    }
}
