namespace Dorvodor.Rp1210Api
{
    using CodeBits;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;

    public class Vendor : IDisposable
    {
        private const int INI_BUFFER_SIZE = 1024;

        private const ushort MAX_MSG_BUFF = 2048;

        private const short ERR_MESSAGE_NOT_SENT = 159;

        /// <summary>
        /// The name of the vendor dll (without the extension).
        /// </summary>
        private string fileName;

        /// <summary>
        /// The name of the vendor.
        /// </summary>
        private string vendorName;

        /// <summary>
        /// String that represents if this vendor supports AutoDetect.
        /// </summary>
        private string autoDetectCapableString;

        /// <summary>
        /// Version of the vendor API.
        /// </summary>
        private string versionString;

        /// <summary>
        /// Contains the string for the window message associated with the receiving of a J1939 message (VSIH Specific).
        /// </summary>
        private string messageString;

        /// <summary>
        /// Contains the string for the window message associated with error event handling (VSIH Specific).
        /// </summary>
        private string errorString;

        /// <summary>
        /// The file name to use for the vendor's application protocol message layer.
        /// </summary>
        private string debugFile;

        /// <summary>
        /// The file name of the vendor's debug.
        /// </summary>
        private string debugIniFile;

        /// <summary>
        /// The flag indicating whether the vendor API has been initialized.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Flag indicating whether the application protocol message layer can be debugged.
        /// </summary>
        private bool isDebugSupported;

        /// <summary>
        /// The level of detail to store in the rp121032.log file.
        /// </summary>
        private int debugLevel;

        /// <summary>
        /// The Windows Message associated with the hardware receiving a J1939 message (VSIH Specific)
        /// </summary>
        private uint messageStringValue;

        /// <summary>
        /// The Windows Message associated with the hardware reporting an event error message (VSIH Specific)
        /// </summary>
        private uint errorStringValue;

        /// <summary>
        /// Stores the vendor dll handle for the application protocol message layer.
        /// </summary>
        private uint dllHandle;

        /// <summary>
        /// Vendor's resolution for a time stamp.
        /// <para />
        /// A value of 1 indicates tthe vendor sets the time stamp in milliseconds allowing it to increment in milliseconds, seconds and minutes.
        /// <para />
        /// A value of 10 indicates they have a resolution of 10 milliseconds allowing increments of 10 milliseconds then seconds then minutes.
        /// <para />
        /// The client application need only report time stamps incremented in milliseconds and this number will be used to weight that value to the vendor's sampling rate.
        /// <para />
        /// For example, given a vendor weight (m_nTimeStampWeight) of 10 and a value from the hardware of 3,000 (3 seconds) the value would be reported as 300 (3 seconds) to the user.
        /// </summary>
        private uint timestampWeight;

        /// <summary>
        /// The number of RTSCTS 
        /// </summary>
        private byte rtcCtsSessions;

        /// <summary>
        /// The debug settings to write.
        /// </summary>
        private byte debugMode;

        /// <summary>
        /// The RP1210 implementation capablilities of the vendor.
        /// </summary>
        private Implementations implementation;

        /// <summary>
        /// The devices supported by this vendor.
        /// </summary>
        private Device[] supportedDevices;

        /// <summary>
        /// The protocols supported by this vendor.
        /// </summary>
        private Protocol[] supportedProtocols;

        /// <summary>
        /// Member variable to contain the last RP1210 error state.
        /// </summary>
        private RP1210ErrorCodes lastError;

        private readonly IRp1210Api rp1210Api;

        private readonly IRp1210FileSupport rp1210FileSupport;

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "rp1210Api", Justification = "IRp1210Api is expected to be a singleton and is provided via dependency injection.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "rp1210FileSupport", Justification = "IRp1210FileSupport is expected to be a singleton and is provided via dependency injection.")]
        public Vendor(IRp1210Api rp1210Api, IRp1210FileSupport rp1210FileSupport, string file)
        {
            this.rp1210Api = rp1210Api;
            this.rp1210FileSupport = rp1210FileSupport;

            // Defaults are set before any INI read, so a vendor that stops early still has its
            // default field values.
            this.InitDataMembers();

            // VendorFile lower-cases the name and strips its extension, and INIFile appends ".ini"
            // to it. For example, "ABC.DLL" gives "abc.ini".
            VendorFile = file;
            vendorName = "";
            lastError = RP1210ErrorCodes.NO_ERRORS;

            var basePath = rp1210FileSupport.GetIniPath();

            var ini = new IniFile(rp1210FileSupport.Combine(basePath, INIFile), rp1210FileSupport);

            var iniName = new StringBuilder(INI_BUFFER_SIZE);

            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "Name", "", iniName, iniName.Capacity, ini) > 0)
            {
                vendorName = iniName.ToString();
            }
            else
            {
                // The vendor keeps its file name but no devices or protocols; Close is not called
                // on this early return.
                lastError = RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND;
                return;
            }

            iniName.Length = 0;
            // The default "A" is never used as a value, because a missing key returns 0 and leaves
            // the implementation at RP1210A from InitDataMembers. Unknown letters also map to
            // RP1210A.
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "RP1210", "A", iniName, iniName.Capacity, ini) > 0)
            {
                switch (iniName.ToString())
                {
                    case "C":
                        {
                            implementation = Implementations.RP1210C;
                            break;
                        }

                    case "B":
                        {
                            implementation = Implementations.RP1210B;
                            break;
                        }

                    case "A":
                        {
                            implementation = Implementations.RP1210A;
                            break;
                        }

                    default:
                        {
                            implementation = Implementations.RP1210A;
                            break;
                        }
                }
            }

            iniName.Length = 0;

            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "Version", "N/A", iniName, iniName.Capacity, ini) > 0)
            {
                versionString = iniName.ToString();
            }

            iniName.Length = 0;
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "AutoDetectCapable", "N/A", iniName, iniName.Capacity, ini) > 0)
            {
                autoDetectCapableString = iniName.ToString();
            }

            iniName.Length = 0;
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "NumberOfRTSCTSSessions", "1", iniName, iniName.Capacity, ini) > 0)
            {
                // byte.Parse throws for non-numeric values or values above 255, and that exception
                // leaves the constructor.
                rtcCtsSessions = byte.Parse(iniName.ToString());
            }

            iniName.Length = 0;
            // The return value is ignored; after a failed lookup the buffer still holds the empty
            // default.
            IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "DebugIni", "", iniName, iniName.Capacity, ini);

            var strPath = iniName.ToString();
            // Only the file name after the last backslash is kept. With no backslash, LastIndexOf
            // returns -1 and the whole string is kept. For example, "C:\\x\\d.ini" gives "d.ini".
            var iBuff = strPath.LastIndexOf('\\');
            var strName = strPath.Substring(iBuff + 1, strPath.Length - iBuff - 1);
            this.DebugINIFile = strName;

            // An empty DebugIni falls back, through DebugINIFile, to the vendor's own INI, so the
            // debug keys are then read from that file.
            if (rp1210FileSupport.FileExists(DebugINIFile))
            {
                var iniDebug = new IniFile(DebugINIFile, rp1210FileSupport);

                iniName.Length = 0;
                if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "DebugLevel", "", iniName, iniName.Capacity, iniDebug) > 0)
                {
                    // int.Parse throws on a non-numeric DebugLevel, and the exception leaves the
                    // constructor.
                    debugLevel = int.Parse(iniName.ToString());
                    isDebugSupported = true;
                }
                else
                {
                    debugLevel = -1;
                    isDebugSupported = false;
                }

                iniName.Length = 0;
                // DebugFile and DebugMode are taken only when DebugLevel was read.
                if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "DebugFile", "", iniName, iniName.Capacity, iniDebug) > 0 && isDebugSupported)
                {
                    debugFile = iniName.ToString();
                }
                else
                {
                    debugFile = "";
                }

                iniName.Length = 0;
                if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "DebugMode", "", iniName, iniName.Capacity, iniDebug) > 0 && isDebugSupported)
                {
                    debugMode = byte.Parse(iniName.ToString());
                }
                else
                {
                    debugMode = 0;
                }
            }

            // GetConfigs fills supportedDevices and supportedProtocols. On failure, Close resets
            // them to null while lastError, which is set next, keeps the code.
            lastError = this.GetConfigs(ini);

            if (lastError != RP1210ErrorCodes.NO_ERRORS)
            {
                // Close runs InitDataMembers, which sets lastError back to NO_ERRORS, so the
                // code is kept and set again after Close.
                var configError = lastError;
                this.Close();
                lastError = configError;
            }
        }

        /// <summary>
        /// The finalizer calls Dispose(false). Dispose never suppresses finalization, so every
        /// instance is finalized.
        /// </summary>
        ~Vendor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Most vendors don't need to clean up anything.  Overrides can add when required.")]
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Gets the implementation value from the vendor ini file.
        /// </summary>
        public Implementations RP1210
        {
            get
            {
                return this.implementation;
            }
        }

        /// <summary>
        /// Gets the vendor's supported RP1210 version.
        /// </summary>
        public string Version
        {
            get
            {
                return this.versionString;
            }
        }

        /// <summary>
        /// Gets the autodetect string.
        /// </summary>
        public string AutoDetect
        {
            get
            {
                return this.autoDetectCapableString;
            }
        }

        /// <summary>
        /// Gets the vendor's supported RTS/CTS sessions.
        /// </summary>
        public byte RtsCtsSessions
        {
            get
            {
                return this.rtcCtsSessions;
            }
        }

        /// <summary>
        /// Gets or sets the vendor dll.
        /// </summary>
        public string VendorFile
        {
            get
            {
                return this.fileName;
            }

            set
            {
                if (value == null)
                {
                    this.fileName = "";
                }
                else
                {
                    // The name is cut at the first dot, not the last: "a.b.dll" becomes "a".
                    this.fileName = value.ToLower();
                    var dotLoc = this.fileName.IndexOf(".", 0);
                    if (dotLoc > -1)
                    {
                        this.fileName = this.fileName.Remove(dotLoc, this.fileName.Length - dotLoc);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [last error] occurred.
        /// </summary>
        public RP1210ErrorCodes LastError
        {
            get
            {
                return this.lastError;
            }
        }

        /// <summary>
        /// Gets or sets the vendor INI File.
        /// </summary>
        public string INIFile
        {
            get
            {
                return this.fileName + ".ini";
            }

            set
            {
                // Setting INIFile sets the DLL base name, so "x.ini" and "x.dll" give the same
                // result.
                this.VendorFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the vendor debug INI file name.
        /// </summary>
        public string DebugINIFile
        {
            get
            {
                if (!string.IsNullOrEmpty(this.debugIniFile))
                {
                    // A debug INI set from the vendor file is looked up under the debug INI path,
                    // not the main INI path.
                    return this.rp1210FileSupport.Combine(this.rp1210FileSupport.GetDebugIniPath(), this.debugIniFile);
                }
                else
                {
                    return this.rp1210FileSupport.Combine(this.rp1210FileSupport.GetIniPath(), this.INIFile);
                }
            }

            set
            {
                this.debugIniFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the vendor name.
        /// </summary>
        public string VendorName
        {
            get
            {
                return this.vendorName;
            }

            set
            {
                this.vendorName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:RP1210.Vendor"/> is initialized.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return this.initialized;
            }
        }

        /// <summary>
        /// Gets the time stamp weight.
        /// </summary>
        public uint TimeStampWeight
        {
            get
            {
                return this.timestampWeight;
            }
        }

        /// <summary>
        /// Gets the windows message for reading a J1939 message.
        /// </summary>
        public uint WM_Message
        {
            get
            {
                return this.messageStringValue;
            }
        }

        /// <summary>
        /// Gets the error windows message.
        /// </summary>
        public uint WM_Error
        {
            get
            {
                return this.errorStringValue;
            }
        }

        /// <summary>
        /// Gets the windows message string.
        /// </summary>
        public string MessageString
        {
            get
            {
                return this.messageString;
            }
        }

        /// <summary>
        /// Gets the error message string.
        /// </summary>
        public string ErrorString
        {
            get
            {
                return this.errorString;
            }
        }

        /// <summary>
        /// Gets the collection of supported devices for the vendor dll.
        /// </summary>
        public Device[] SupportedDevices
        {
            get
            {
                return this.supportedDevices;
            }
        }

        /// <summary>
        /// Gets the supported protocols, protocol speeds, and channels for the vendor dll.
        /// </summary>
        public Protocol[] SupportedProtocols
        {
            get
            {
                return this.supportedProtocols;
            }
        }

        public byte DebugMode
        {
            get
            {
                return debugMode;
            }
        }

        public string DebugFile
        {
            get
            {
                return debugFile;
            }
        }

        public int DebugLevel
        {
            get
            {
                return debugLevel;
            }
        }

        public void Close()
        {
            // Close clears devices, protocols, version, the initialized flag and lastError, so
            // Initialize fails with DEVICES_DOT_INI_FILE_NOT_READ until the vendor is rebuilt.
            this.InitDataMembers();
        }

        /// <summary>
        /// A method for initializing data members.  
        /// <para />
        /// This method is called from the constructor or upon a client session termination.  
        /// It prepares the data members for a subsequent request for a vendor connection.
        /// </summary>
        private void InitDataMembers()
        {
            messageString = "";
            errorString = "";
            versionString = "";
            autoDetectCapableString = "";
            timestampWeight = 1;
            rtcCtsSessions = 0;
            dllHandle = 0;
            initialized = false;
            messageStringValue = 0;
            errorStringValue = 0;
            supportedDevices = null;
            supportedProtocols = null;
            lastError = RP1210ErrorCodes.NO_ERRORS;
            // vendorName, fileName and the debug fields are not reset here, so they survive Close.
            implementation = Implementations.RP1210A;
        }

        /// <summary>
        /// This method returns the name of the vendor and the name of the vendor dll with which it is associated.
        /// </summary>
        /// <returns>
        /// Vendor name and string.
        /// </returns>
        public override string ToString()
        {
            return this.vendorName + " - " + this.VendorFile.ToUpper();
        }

        /// <summary>
        /// This method is used to set the variable m_bInitialized.  
        /// This variable flags whether the vendors settings have been defined and thus able to be selected 
        /// as a vendor willing to accept a client connection.  
        /// This method should not be invoked if the dll has not passed all diagnostics.
        /// <para />
        /// The level of testing is determined by the vendor. The method for testing the dll is as follows:
        /// <list type="bullet">
        /// <item>
        /// <description>Reads the RP121032.ini file to determine the vendor dlls which should be loaded.</description>
        /// </item>
        /// <item>
        /// <description>Determine the devices supported by this API and retrieves the vendor's ini file containing which devices each protocol layer
        /// supports and retrieves the vendor dll dependent settings.</description>
        /// </item>
        /// <item>
        /// <description>Checkes whether the vendor handles dot-1. Dot-1 can be used with dot-2 to determine a client's level of support for protocol layer connections.</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <returns>
        /// A <see cref="RP1210ErrorCodes"/> indicating if an error occurred.
        /// NO_ERRORS indicating no error and that the client can now use the m_iLastRecommendedVendorError function 
        /// to retrieve the recommended protocol layer for the RP1210_Load_Vendor_Protocol_Stack method.
        /// <para />
        /// See <see cref="RP1210ErrorCodes"/> for more information.
        /// </returns>
        public RP1210ErrorCodes Initialize()
        {
            var iniName = new StringBuilder(INI_BUFFER_SIZE);
            // lastError is cleared before the early return, so an initialized vendor always
            // reports NO_ERRORS.
            this.lastError = RP1210ErrorCodes.NO_ERRORS;

            if (this.initialized)
            {
                return RP1210ErrorCodes.NO_ERRORS;
            }

            string iniPath = this.rp1210FileSupport.Combine(this.rp1210FileSupport.GetIniPath(), this.INIFile);
            if (this.fileName.Length == 0)
            {
                this.lastError = RP1210ErrorCodes.API_VENDOR_DLL_NOT_LOADED;
                return this.lastError;
            }

            if (!rp1210FileSupport.FileExists(iniPath))
            {
                this.lastError = RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND;
                return this.lastError;
            }

            // Initialize needs GetConfigs to have succeeded in the constructor; calling Close
            // first makes it fail.
            if (this.supportedDevices == null || this.supportedProtocols == null)
            {
                this.lastError = RP1210ErrorCodes.DEVICES_DOT_INI_FILE_NOT_READ;
                return this.lastError;
            }

            string basePath = rp1210FileSupport.GetIniPath();
            var ini = new IniFile(rp1210FileSupport.Combine(basePath, INIFile), rp1210FileSupport);
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "TimeStampWeight", "1", iniName, iniName.Capacity, ini) > 0)
            {
                try
                {
                    var strValue = iniName.ToString();
                    // A missing, too large or non-numeric weight falls back to 1, which
                    // FormatMessage treats as milliseconds.
                    this.timestampWeight = Convert.ToUInt32(strValue);
                }
                catch (OverflowException)
                {
                    this.timestampWeight = 1;
                }
                catch (FormatException)
                {
                    this.timestampWeight = 1;
                }
            }

            // A read MessageString or ErrorString is stored; their window message values stay at
            // the reset default of 0, as no window messages are registered here.
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "MessageString", "0", iniName, iniName.Capacity, ini) == 0)
            {
                this.messageString = "";
                this.messageStringValue = 0;
            }
            else
            {
                this.messageString = iniName.ToString();
            }

            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "ErrorString", "0", iniName, iniName.Capacity, ini) == 0)
            {
                this.errorString = "";
                this.errorStringValue = 0;
            }
            else
            {
                this.errorString = iniName.ToString();
            }

            this.initialized = true;
            return this.lastError;
        }

        private RP1210ErrorCodes GetConfigs(IniFile ini)
        {
            var iIndex = 0;
            var deviceId = (ushort)0;
            ushort badCount = 0;
            bool matchFound;
            Device[] selectedDevices = null;
            var protocolList = new List<Protocol>();
            var sData = new StringBuilder(INI_BUFFER_SIZE);
            string strString;
            string[] strings = null;
            ushort channels = 0;
            string strDesc;
            string[] selectedProtSplit = null;
            string[] protocolSpeedSplit = null;

            /*
             * Pull the devices from the ini and create an object for each.
             */
            this.lastError = RP1210ErrorCodes.NO_ERRORS;
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "Devices", "", sData, sData.Capacity, ini) == 0)
            {
                // A missing Devices key is reported as the file not being found, not as a missing
                // entry.
                this.lastError = RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND;
                return this.lastError;
            }

            // Unreachable in practice, because an empty value returns 0 and is caught above.
            if (sData.Length == 0)
            {
                this.lastError = RP1210ErrorCodes.API_VENDOR_INI_ENTRY_NOT_FOUND;
                return this.lastError;
            }

            selectedProtSplit = sData.ToString().Split(',');

            supportedDevices = new Device[selectedProtSplit.Length];

            for (iIndex = 0; iIndex < selectedProtSplit.Length; iIndex++)
            {
                var strKey = selectedProtSplit[iIndex];
                // sData is reused as the buffer; GetPrivateProfileString clears it on each call,
                // so the previous list is gone by this point.
                if (IniFileReaderWriter.GetPrivateProfileString(("DeviceInformation" + strKey), "DeviceDescription", "", sData, sData.Capacity, ini) > 0)
                {
                    strDesc = sData.ToString();
                }
                else
                {
                    strDesc = "";
                }

                // ushort.Parse throws for ids that are not numbers, are spaced or are out of
                // range. The exception leaves the constructor and supportedDevices is left partly
                // filled.
                this.supportedDevices[iIndex] = new Device(ushort.Parse(strKey), strDesc, this, null);
            }

            /*
             * Pull the protocols from the ini and create an object for each.
             * Also, retrieves whether each protocol is multi-device, supported protocol speed, number of channels, 
             * then creates an array of device objects.
             * 
             * Reports an error if we don't get devices or protocols.
             */
            if (IniFileReaderWriter.GetPrivateProfileString("VendorInformation", "Protocols", "", sData, sData.Capacity, ini) == 0)
            {
                this.lastError = RP1210ErrorCodes.API_VENDOR_INI_FILE_NOT_FOUND;
                return this.lastError;
            }

            if (sData.Length == 0)
            {
                this.lastError = RP1210ErrorCodes.API_NO_PROTOCOLS_FOUND;
                return this.lastError;
            }

            selectedProtSplit = sData.ToString().Split(',');

            this.supportedProtocols = new Protocol[selectedProtSplit.Length];

            for (iIndex = 0; iIndex < selectedProtSplit.Length; iIndex++)
            {
                var strKey = selectedProtSplit[iIndex];
                if (IniFileReaderWriter.GetPrivateProfileString("ProtocolInformation" + strKey, "ProtocolDescription", "", sData, sData.Capacity, ini) > 0)
                {
                    strDesc = sData.ToString();
                }
                else
                {
                    strDesc = "";
                }

                if (IniFileReaderWriter.GetPrivateProfileString("ProtocolInformation" + strKey, "ProtocolString", "", sData, sData.Capacity, ini) > 0)
                {
                    strString = sData.ToString();
                }
                else
                {
                    strString = "";
                }

                // Speeds and channels are read only for RP1210B and later. For RP1210A,
                // protocolSpeedSplit and channels keep their values from the previous protocol, or
                // null and 0 on the first pass.
                if (this.RP1210 != Implementations.RP1210A)
                {
                    if (IniFileReaderWriter.GetPrivateProfileString("ProtocolInformation" + strKey, "ProtocolSpeed", "", sData, sData.Capacity, ini) > 0)
                    {
                        protocolSpeedSplit = sData.ToString().Split(',');
                    }
                    else
                    {
                        protocolSpeedSplit = null;
                    }

                    if (IniFileReaderWriter.GetPrivateProfileString("ProtocolInformation" + strKey, "Devices", "", sData, sData.Capacity, ini) > 0)
                    {
                        strings = sData.ToString().Split(',');
                        // The channel key is built from ProtocolString. For example,
                        // ProtocolString "CAN" looks up MultiCANChannels under each listed device.
                        var cString = "Multi" + strString + "Channels";
                        for (var i = 0; i < strings.Length; i++)
                        {
                            if (IniFileReaderWriter.GetPrivateProfileString("DeviceInformation" + strings[i], cString, "", sData, sData.Capacity, ini) > 0)
                            {
                                // The last device that has the key wins. Channels are not reset
                                // between protocols, so a protocol with no key inherits the
                                // previous count.
                                channels = (ushort)Convert.ToInt16(sData.ToString());
                            }
                        }
                    }
                }

                if (IniFileReaderWriter.GetPrivateProfileString("ProtocolInformation" + strKey, "Devices", "", sData, sData.Capacity, ini) > 0)
                {
                    strings = sData.ToString().Split(',');
                    selectedDevices = new Device[strings.Length];

                    for (ushort nCnt = 0; nCnt < strings.Length; nCnt++)
                    {
                        matchFound = false;
                        // A device id that is listed but not numeric throws here. A numeric id
                        // missing from the vendor Devices list becomes a null entry.
                        deviceId = ushort.Parse(strings[nCnt]);

                        var deviceIndex = 0;
                        for (; deviceIndex < supportedDevices.Length; deviceIndex++)
                        {
                            if (deviceId == ((Device)this.supportedDevices.GetValue(deviceIndex)).DeviceID)
                            {
                                matchFound = true;
                                break;
                            }
                        }

                        if (matchFound == true)
                        {
                            selectedDevices.SetValue(this.supportedDevices.GetValue(deviceIndex), nCnt);
                        }
                        else
                        {
                            selectedDevices.SetValue(null, nCnt);
                            // badCount counts unknown device references but is never reported.
                            badCount++;
                        }
                    }
                }
                else
                {
                    selectedDevices = null;
                }

                // Protocol receives selectedDevices by reference, and it derives its type from
                // strDesc, not strString.
                supportedProtocols[iIndex] = new Protocol(
                    ushort.Parse(strKey),
                    strString,
                    strDesc,
                    selectedDevices,
                    protocolSpeedSplit,
                    channels);
            }

            /*
             * Attach each device to the protocols it supports.
             */
            foreach (var device in this.supportedDevices)
            {
                // The list is reused for each device, and ToArray copies it, so each device gets
                // its own array.
                protocolList.Clear();
                foreach (var protocol in this.supportedProtocols)
                {
                    if (protocol.DeviceList == null)
                    {
                        continue;
                    }

                    foreach (var deviceCheck in protocol.DeviceList)
                    {
                        if (deviceCheck != null)
                        {
                            if (deviceCheck.DeviceID == device.DeviceID)
                            {
                                protocolList.Add(protocol);
                                // Break stops at the first match, so a device listed twice under
                                // one protocol adds that protocol once.
                                break;
                            }
                        }
                    }
                }

                // Protocols and devices reference each other, so the object graph has cycles.
                device.ProtocolList = protocolList.ToArray();
            }

            return this.lastError;
        }

        /// <summary>
        /// A helper method for retrieving the number of channels available for the device based on the Multiplexed protocols specified.
        /// </summary>
        /// <param name="strProtocolString">
        /// The string for a Multiplexed Protocol.  i.e. MultiCAN
        /// </param>
        /// <param name="iDeviceNumer">
        /// A <see cref="short"/> for the DeviceID of the device's number of channels that is being requested.
        /// </param>
        /// <returns>
        /// A <see cref="short"/> indicating the number of channels that the device support
        /// -1 indicates an error.
        /// </returns>
        public int GetNumberOfChannels(string strProtocolString, int iDeviceNumer)
        {
            var sData = new StringBuilder(INI_BUFFER_SIZE);
            var deviceChannelCount = 0;
            string strChannels = "Multi" + strProtocolString + "Channels";
            string strPath = this.rp1210FileSupport.GetIniPath();
            var ini = new IniFile(rp1210FileSupport.Combine(strPath, this.INIFile), this.rp1210FileSupport);
            if (IniFileReaderWriter.GetPrivateProfileString("DeviceInformation" + iDeviceNumer.ToString(), strChannels, "", sData, sData.Capacity, ini) > 0)
            {
                // Convert.ToInt16 throws for non-numeric or out-of-range text. Negative values
                // wrap through ushort: "-1" becomes 65535.
                deviceChannelCount = (ushort)Convert.ToInt16(sData.ToString());
            }

            return deviceChannelCount;
        }

        /// <summary>
        /// Loads the vendor protocol and prepares for the client application to pass messages to the protocol layers on the device.
        /// </summary>
        /// <param name="hwndClient">
        /// A window handle to receive J1939 messages and/or error conditions from dll.
        /// </param>
        /// <param name="sDeviceID">
        /// Identifies the device ID that the client wishes to connect.
        /// </param>
        /// <param name="strProtocol">
        /// String which identifies the Protocol Layer that is to be initialized for nodes on the bus 
        /// such as CAN, CAN_'s' (i.e. CAN_250 is CAN 250 kbps protocol), CAN11, CAN11_500, 
        /// or J1850 for example.
        /// </param>
        /// <param name="iTxBufferSize">
        /// A <see cref="int"/> indicating the number of bytes for the Transmit Queue.
        /// </param>
        /// <param name="iRxBufferSize">
        /// A <see cref="int"/> indicating the number of bytes for the Read Queue.
        /// </param>
        /// <param name="sIsAppPacketizingIncomingMsgs">
        /// A <see cref="short"/> indicating whether dot-1 supports packetizing.
        /// </param>
        /// <returns>
        /// A <see cref="short"/> indicating an error or the ClientID.
        /// </returns>
        /// <exception cref="Exception">
        /// Thrown when unanticipated errors occur.
        /// </exception>
        public short RP1210_ClientConnect(
            int hwndClient,
            short sDeviceID,
            string strProtocol,
            int iTxBufferSize,
            int iRxBufferSize,
            short sIsAppPacketizingIncomingMsgs)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.ClientConnect(hwndClient, sDeviceID, strProtocol, iTxBufferSize, iRxBufferSize, sIsAppPacketizingIncomingMsgs);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        /// <summary>
        /// Closes the client session and releases the DLL from memory.
        /// </summary>
        /// <param name="sClientID">
        /// Client Identification.
        /// </param>
        /// <returns>
        /// A <see cref="short"/> indicating an error or NO_ERRORS.
        /// </returns>
        /// <exception cref="Exception">
        /// Thrown when unanticipated errors occur.
        /// </exception>
        public short RP1210_ClientDisconnect(short sClientID)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.ClientDisconnect(sClientID);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public short RP1210_SendMessage(short sClientID, byte[] byClientMessage, short sMessageSize, short sNotifyStatusOnTx, short sBlockOnSend)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.SendMessage(sClientID, byClientMessage, sMessageSize, sNotifyStatusOnTx, sBlockOnSend);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public short RP1210_ReadMessage(short sClientID, byte[] byAPIMessage, short sBufferSize, short sBlockOnRead)
        {
            if (byAPIMessage == null)
            {
                // When no array is given, a 128-byte buffer is read into and then thrown away, so
                // the caller receives only the return code.
                byAPIMessage = new byte[128];
            }

            // The buffer length must fit in a short or checked throws OverflowException. The
            // sBufferSize argument is ignored, and the array's own length is passed instead.
            var bufferLength = checked((short)byAPIMessage.Length);
            var iRet = this.rp1210Api.ReadMessage(sClientID, byAPIMessage, bufferLength, sBlockOnRead);
            // The array must keep its length across the native call; a change means the marshaling
            // resized it, so an exception is thrown.
            if (checked((short)byAPIMessage.Length) != bufferLength)
            {
                throw new Exception("Unexpected marshaling behavior for RP1210_ReadMessage.");
            }

            return iRet;
        }

        public short RP1210_SendCommand(short sCommandNumber, short sClientID, byte[] byClientCommand, short sMessageSize)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.SendCommand(sCommandNumber, sClientID, byClientCommand, sMessageSize);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public void RP1210_ReadVersion(byte[] strDLLMajor, byte[] strDLLMinor, byte[] strAPIMajor, byte[] strAPIMinor)
        {
            try
            {
                rp1210Api.ReadVersion(strDLLMajor, strDLLMinor, strAPIMajor, strAPIMinor);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public short RP1210_GetErrorMsg(short sErrorCode, byte[] strDescription)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.GetErrorMsg(sErrorCode, strDescription);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public short RP1210_GetHardwareStatus(short sClientID, byte[] byClientInfo, short sInfoSize, short sBlockOnRequest)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.GetHardwareStatus(sClientID, byClientInfo, sInfoSize, sBlockOnRequest);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public short RP1210_ReadDetailedVersion(short sClientID, byte[] strAPIVersion, byte[] strDLLVerison, byte[] strFWVersion)
        {
            var iRet = 0;
            try
            {
                iRet = rp1210Api.ReadDetailedVersion(sClientID, strAPIVersion, strDLLVerison, strFWVersion);
            }
            catch (Exception e)
            {
                throw e;
            }

            return (short)iRet;
        }

        public short RP1210_ReadFormattedMsg(
            short sClientID,
            StringBuilder strbAPIMessage,
            short sBlockOnRead,
            bool bIncludeTimeStamp,
            bool bHex,
            bool bEchoByte,
            byte[] byMsg)
        {
            strbAPIMessage.Length = 0;
            this.lastError = RP1210ErrorCodes.NO_ERRORS;

            // byMsg must not be null, because its length is read here before the call;
            // strbAPIMessage must not be null either.
            var lRet = RP1210_ReadMessage(sClientID, byMsg, (short)byMsg.Length, sBlockOnRead);
            // Results of -1 and below are treated as errors and the message is left empty.
            if (lRet > -1)
            {
                strbAPIMessage.Append(this.FormatMessage(bIncludeTimeStamp, bHex, bEchoByte, byMsg, lRet));
            }

            return lRet;
        }

        public short RP1210_SendFormattedMsg(short sClientID, string strClientMessage, short sNotifyStatusOnTx, short sBlockOnSend, bool bHex)
        {
            short sIndex = 0;
            var sPos = 0;
            string token;

            // One byte is allocated per input character plus one, which is always enough because
            // every token takes at least one character and a space.
            var message = new byte[strClientMessage.Length + 1];
            var style = bHex ? NumberStyles.HexNumber : NumberStyles.Integer;

            this.lastError = RP1210ErrorCodes.NO_ERRORS;
            if (strClientMessage.Length == 0)
            {
                this.lastError = RP1210ErrorCodes.ERR_MESSAGE_NOT_SENT;
                return (short)this.lastError;
            }

            // The added space lets the loop below take the last token.
            strClientMessage += " ";

            do
            {
                // Double spaces yield empty tokens, and byte.Parse rejects them, so the whole
                // message is refused.
                sPos = (short)strClientMessage.IndexOf(" ");
                if (sPos > -1)
                {
                    token = strClientMessage.Substring(0, sPos);
                    strClientMessage = strClientMessage.Substring(sPos + 1, strClientMessage.Length - (sPos + 1));

                    if (bHex)
                    {
                        // validate we have the correct number of characters to avoid an overflow.
                        if (token.Length > 2)
                        {
                            this.lastError = RP1210ErrorCodes.ERR_MESSAGE_NOT_SENT;
                            return (short)this.lastError;
                        }
                    }
                    else
                    {
                        // Decimal tokens of up to three digits can still exceed 255; byte.Parse
                        // then throws and the message is refused.
                        if (token.Length > 3)
                        {
                            this.lastError = RP1210ErrorCodes.ERR_MESSAGE_NOT_SENT;
                            return (short)this.lastError;
                        }
                    }

                    try
                    {
                        message[sIndex] = byte.Parse(token, style);
                    }
                    catch
                    {
                        this.lastError = RP1210ErrorCodes.ERR_MESSAGE_NOT_SENT;
                        return (short)this.lastError;
                    }

                    sIndex++;
                }
            }
            while (sPos != -1);

            // sIndex is the number of bytes parsed, so the extra trailing byte in message is never
            // sent.
            return this.RP1210_SendMessage(sClientID, message, sIndex, sNotifyStatusOnTx, sBlockOnSend);
        }

        public string FormatMessage(bool bIncludeTimeStamp, bool bHex, bool bEchoByte, byte[] byMsg, short sMsgLength)
        {
            string byteText;
            var output = new StringBuilder();

            if (bIncludeTimeStamp)
            {
                // The first four bytes are a big-endian timestamp, so byMsg needs at least four
                // bytes when timestamps are on.
                var timestamp = (uint)byMsg[0] << 24 | (uint)(byMsg[1] << 16) | (uint)(byMsg[2] << 8) | byMsg[3];
                var weightAdjust = this.timestampWeight / 1000.0;
                // The timestamp is scaled to milliseconds by weight/1000: a weight of 1000 leaves
                // the count unchanged and a weight of 1 divides it by 1000. A weight of 10 turns a
                // raw 3000 into 30.
                timestamp = (uint)(timestamp * weightAdjust);
                var hours = (ushort)(timestamp / 3600000);
                var mins = (ushort)((timestamp / 60000) % 60);
                var secs = (ushort)((timestamp / 1000) % 60);
                var millisecs = (ushort)(timestamp % 1000);
                var hour = string.Format("{0:G}", hours);
                var min = string.Format("{0:G}", mins);
                var sec = string.Format("{0:G}", secs);
                var millisec = string.Format("{0:G}", millisecs);
                // The extra digit after the milliseconds is "5" when the scaled timestamp is odd
                // and "0" otherwise. For example, 3723001 gives "@01:02:03.0015: ".
                var sampleRate = ((timestamp & 0x1) > 0) ? "5" : "0";

                output.Append("@" +
                              hour.PadLeft(2, '0') + ":" +
                              min.PadLeft(2, '0') + ":" +
                              sec.PadLeft(2, '0') + "." +
                              millisec.PadLeft(3, '0') + sampleRate + ": ");
            }

            // Data starts after the four timestamp bytes, plus one echo byte when bEchoByte is
            // set, even when the timestamp is not printed.
            var nPos = bEchoByte ? 5 : 4;

            for (; nPos < sMsgLength; nPos++)
            {
                try
                {
                    if (bHex)
                    {
                        byteText = string.Format("{0:X}", byMsg[nPos]);
                        output.Append(byteText.PadLeft(2, '0'));
                    }
                    else
                    {
                        byteText = byMsg[nPos].ToString();
                        output.Append(byteText.PadLeft(3, '0'));
                    }
                }
                catch
                {
                    // Any failure, such as an index past the array, returns an empty string rather
                    // than a partial message.
                    output.Length = 0;
                    return "";
                }

                // Values are separated by two spaces, with no separator after the last one.
                if (nPos < sMsgLength - 1)
                {
                    output.Append("  ");
                }
            }

            return output.ToString();
        }

        public short RP1210_Ioctl(short clientId, int ioctlId, byte[] input, byte[] output)
        {
            return this.rp1210Api.Ioctl(clientId, ioctlId, input, output);
        }
    }
}
