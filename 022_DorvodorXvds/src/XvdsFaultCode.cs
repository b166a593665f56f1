using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// Contains details of a diagnostic trouble code (DTC).
    /// </summary>
    public class XvdsFaultCode : IXvdsFaultCode
    {
        /// <summary>
        /// Upper bound on associated parameter IDs read per call; the buffer handed to the
        /// interface is this long, so at most 128 datapoints can be returned.
        /// </summary>
        private const int MaxAssociatedDatapoints = 128;

        private readonly IXvdsModule module;
        private readonly IXvdsApi xvdsApi;

        private readonly int groupId;
        private readonly long faultId;
        /// <summary>
        /// Together with module, groupId and faultId this forms the identity used by equality and
        /// hashing; all four are fixed at construction.
        /// </summary>
        private readonly int key;

        private FaultCodeAttribute occurrences;
        private FaultCodeAttribute flashCode;
        private FaultCodeAttribute fmi;
        private FaultCodeAttribute fmiDescription;
        private FaultCodeAttribute group;
        private FaultCodeAttribute id;
        private FaultCodeAttribute idType;
        private FaultCodeAttribute status;
        private FaultCodeAttribute firstOccurrence;
        private FaultCodeAttribute lastOccurrence;
        private FaultCodeAttribute securityLevel;
        private FaultCodeAttribute ftb;
        private FaultCodeAttribute ftbDescription;
        private FaultCodeAttribute reportingEcuProtocol;
        private FaultCodeAttribute reportingEcuSourceAddress;
        private FaultCodeAttribute spn;

        private bool isActive;
        private bool isPid;
        private bool showAssociatedParameter;

        private short componentIndex;
        private short faultGroupIndex;
        private short faultIndex;
        private short vehicleIndex;

        private int readAccessLevel;
        private int writeAccessLevel;
        private bool isDefined;

        private string description;
        private string alternateDescription;

        private string referenceUrl;

        private byte[] faultData;

        private List<IXvdsDatapoint> listAssociatedDatapoints;

        #region Constructors

        internal XvdsFaultCode(IXvdsModule module, IXvdsApi xvdsApi, int groupId, long faultId, int key)
        {
            if (module == null)
            {
                throw new System.ArgumentNullException("module");
            }

            this.module = module;
            this.xvdsApi = xvdsApi;
            this.groupId = groupId;
            this.faultId = faultId;
            this.key = key;

            // The indexes start at -1 until GetIndexInformation succeeds; UpdateAttributes and
            // GetFaultDescription pass them to the interface as they stand, so call
            // GetIndexInformation first.
            this.componentIndex = -1;
            this.faultGroupIndex = -1;
            this.faultIndex = -1;
            this.vehicleIndex = -1;
            // Created here so AssociatedDatapoints is never null, even before
            // GetAssociatedDatapoints runs.
            this.listAssociatedDatapoints = new List<IXvdsDatapoint>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Associated Parameters
        /// </summary>
        public IList<IXvdsDatapoint> AssociatedDatapoints
        {
            // Returns the live list, not a copy; GetAssociatedDatapoints clears and refills this
            // same instance.
            get { return this.listAssociatedDatapoints; }
        }

        /// <summary>
        /// Gets a value indicating if fault code has extended fault information available.
        /// </summary>
        public bool CanDisplayExtendedInfo
        {
            get
            {
                // Extended info is decided per group by the module, not per fault code.
                return this.module.ExtendedFaultInfoGroups.Contains(this.groupId);
            }
        }

        /// <summary>
        /// Gets a value indicating if fault code can be cleared.
        /// </summary>
        public bool CanSelfClear
        {
            get
            {
                // The checks run from broadest to narrowest support; AllIndividual wins even when
                // the narrower flags are also set.
                if ((this.module.FaultClearingSupport & FaultClearingSupport.AllIndividual) ==
                    FaultClearingSupport.AllIndividual)
                {
                    return true;
                }
                if ((this.module.FaultClearingSupport & FaultClearingSupport.IndividualActive) ==
                    FaultClearingSupport.IndividualActive)
                {
                    // Only active codes can be cleared individually under this setting; the result
                    // follows IsActive, so UpdateAttributes must have run first.
                    return this.IsActive;
                }
                if ((this.module.FaultClearingSupport & FaultClearingSupport.IndividualInactive) ==
                    FaultClearingSupport.IndividualInactive)
                {
                    return !this.IsActive;
                }

                // With no individual clearing support, a code is self-clearable only when the
                // module cannot clear all faults at once.
                return !this.module.CanClearAllFaults;
            }
        }

        /// <summary>
        /// Index of component to which the fault code belongs.
        /// </summary>
        public short ComponentIndex
        {
            get { return this.componentIndex; }
        }

        /// <summary>
        /// Occurrences attribute
        /// </summary>
        public FaultCodeAttribute Occurrences
        {
            get { return this.occurrences; }
        }

        /// <summary>
        /// Description of fault code.
        /// </summary>
        public string Description
        {
            get { return this.description; }
        }

        /// <summary>
        /// Alternate description of fault code.
        /// </summary>
        public string AlternateDescription
        {
            get { return this.alternateDescription; }
        }

        /// <summary>
        /// This attribute contains the Fault Data (physical & logical) associated with the fault.
        /// </summary>
        public byte[] FaultData
        {
            get { return this.faultData; }
            internal set { this.faultData = value; }
        }

        /// <summary>
        /// Index of fault code group to which the fault code belongs.
        /// </summary>
        public short FaultGroupIndex
        {
            get { return this.faultGroupIndex; }
        }

        /// <summary>
        /// Identifier of the fault code.
        /// </summary>
        public long FaultId
        {
            get { return this.faultId; }
        }

        /// <summary>
        /// Index of fault code in group to which it belongs.
        /// </summary>
        public short FaultIndex
        {
            get { return this.faultIndex; }
        }

        /// <summary>
        /// Seconds since key on of when this Fault occurred for the first time.
        /// </summary>
        public FaultCodeAttribute FirstOccurrence
        {
            get { return this.firstOccurrence; }
        }

        /// <summary>
        /// This attribute contains the flash code associated with the fault.
        /// </summary>
        public FaultCodeAttribute FlashCode
        {
            get { return this.flashCode; }
        }

        /// <summary>
        /// This attribute contains the SAE J1939 Failure Mode Indicator associated with the fault.
        /// </summary>
        public FaultCodeAttribute Fmi
        {
            get { return this.fmi; }
        }

        /// <summary>
        /// Description of the associated fmi.
        /// </summary>
        public FaultCodeAttribute FmiDescription
        {
            get { return this.fmiDescription; }
        }

        /// <summary>
        /// Fault code group identifier.
        /// </summary>
        public FaultCodeAttribute Group
        {
            get { return this.group; }
        }

        /// <summary>
        /// Identifier of fault code group to which the fault code belongs.
        /// </summary>
        public int GroupId
        {
            get { return this.groupId; }
        }

        /// <summary>
        /// Indicates whether the associated system parameter should be included with the fault code.
        /// </summary>
        public bool ShowAssociatedParameter
        {
            get { return this.showAssociatedParameter; }
        }

        /// <summary>
        /// This attribute contains the Suspected Component associated with the fault.
        /// </summary>
        public FaultCodeAttribute Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// This attribute refers to the type of that the Suspected Component ID is (PID, SID, SPID etc…).
        /// </summary>
        public FaultCodeAttribute IdType
        {
            get { return this.idType; }
        }

        /// <summary>
        /// Fault code is active or not.
        /// </summary>
        public bool IsActive
        {
            get { return this.isActive; }
        }

        /// <summary>
        /// Indicates whether fault code is defined.
        /// </summary>
        public bool IsDefined
        {
            get { return this.isDefined; }
        }

        /// <summary>
        /// Is this Fault Code an Event Code?
        /// </summary>
        /// <remarks>
        /// Event codes are a subset of diagnostic trouble codes (DTCs) known as fault codes.
        /// </remarks>
        public bool IsEvent
        {
            get { return this.module.EventGroups.Contains(this.groupId); }
        }

        /// <summary>
        /// Indicates whether fault code is PID or SID based.
        /// </summary>
        public bool IsPid
        {
            get { return this.isPid; }
        }

        /// <summary>
        /// Key to access historical fault codes.
        /// </summary>
        public int Key
        {
            get { return this.key; }
        }

        /// <summary>
        /// Seconds since key on of when this Fault occurred for the last time.
        /// </summary>
        public FaultCodeAttribute LastOccurrence
        {
            get { return this.lastOccurrence; }
        }

        /// <summary>
        /// Module to which fault code belongs.
        /// </summary>
        public IXvdsModule Module
        {
            get { return this.module; }
        }

        /// <summary>
        /// Security level that must be obtained to read the Fault code.
        /// </summary>
        public FaultCodeAttribute SecurityLevel
        {
            get { return this.securityLevel; }
        }

        /// <summary>
        /// This attribute contains the Status Indicator associated with the fault.
        /// </summary>
        public FaultCodeAttribute Status
        {
            get { return this.status; }
        }

        /// <summary>
        /// Index of vehicle to which the fault code belongs.
        /// </summary>
        public short VehicleIndex
        {
            get { return this.vehicleIndex; }
        }

        /// <summary>
        /// This attribute contains the Failure Type Byte (FTB) associated with the fault.
        /// </summary>
        public FaultCodeAttribute Ftb
        {
            get { return ftb; }
        }

        /// <summary>
        /// Description of the associated ftb.
        /// </summary>
        public FaultCodeAttribute FtbDescription
        {
            get { return ftbDescription; }
        }

        /// <summary>
        /// Security level that must be obtained to read the Fault code details.
        /// </summary>
        public int ReadAccessLevel
        {
            get { return this.readAccessLevel; }
        }

        /// <summary>
        /// Security level that must be obtained to clear the Fault code.
        /// </summary>
        public int WriteAccessLevel
        {
            get { return this.writeAccessLevel; }
        }

        /// <summary>
        /// Reference to webpage of more information on the fault code.
        /// </summary>
        public string ReferenceUrl
        {
            get { return this.referenceUrl; }
        }

        /// <summary>
        /// This attribute contains the Repair Connect Protocol to connect to the Reporting Ecu.
        /// </summary>
        public FaultCodeAttribute ReportingEcuProtocol
        {
            get { return reportingEcuProtocol; }
        }

        /// <summary>
        /// This attribute contains the Repair Connect Source Address to connect to the Reporting Ecu.
        /// </summary>
        public FaultCodeAttribute ReportingEcuSourceAddress
        {
            get { return reportingEcuSourceAddress; }
        }

        /// <summary>
        /// This attribute contains the SAE J1939 Suspect Parameter Number (SPN) associated with the fault.
        /// </summary>
        public FaultCodeAttribute Spn
        {
            get { return this.spn; }
        }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Clears the fault code if possible.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool Clear()
        {
            // faultId is narrowed to int here; values beyond the int range wrap, and the interface
            // gets the wrapped number.
            if (this.xvdsApi.WI_ClearControllerFaultCode(this.module.Handle, (uint)this.groupId,
                (int)this.faultId, this.key) != (short)XvdsResult.OK)
            {
                return false;
            }

            // The module's collection is locked so removal does not race with other threads
            // changing it; the code is removed from the module only after the interface reports
            // success.
            lock (this.module.FaultCodes)
            {
                // Removal relies on the overloaded equality, so any instance with the same module,
                // group, fault ID and key is the one removed.
                this.module.FaultCodes.Remove(this);
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="object"/> is equal to this instance; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var faultCode = obj as XvdsFaultCode;
            // The cast to XvdsFaultCode makes this use the overloaded operator, which compares by
            // reference first and then checks for null.
            if (faultCode == (XvdsFaultCode)null)
            {
                return false;
            }

            // Defers to operator ==, which compares module, group, fault ID and key rather than
            // references.
            return faultCode == this;
        }

        /// <summary>
        /// Determines whether the specified <see cref="XvdsFaultCode"/>, is equal to this instance.
        /// </summary>
        /// <param name="faultCode">The <see cref="XvdsFaultCode"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="System.Object"/> is equal to this instance; otherwise, false.
        /// </returns>
        public bool Equals(XvdsFaultCode faultCode)
        {
            // Calls operator ==, whose null branch returns false here and so avoids a
            // NullReferenceException.
            if (faultCode == (XvdsFaultCode)null)
            {
                return false;
            }

            return this.module == faultCode.module && this.groupId == faultCode.groupId &&
                this.faultId == faultCode.faultId && this.key == faultCode.key;
        }

        /// <summary>
        /// Get the attributes of the Fault Code.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool UpdateAttributes()
        {
            short count;
            short index;

            bool haveStatusFlag = false;
            bool haveIdTypeFlag = false;

            string nameString;

            // Both buffers are reused on every pass; their Capacity sets the length the interface
            // may write.
            var sbDescription = new StringBuilder(256);
            var sbValue = new StringBuilder(256);

            if (this.xvdsApi.WI_GetFaultCodeAttributeCount(this.module.Handle, this.vehicleIndex, this.componentIndex,
                this.faultGroupIndex, this.faultIndex, out count) != (short)XvdsResult.OK)
            {
                return false;
            }

            for (index = 0; index < count; index++)
            {
                // Any failed call aborts the whole update, and fields already set on earlier
                // passes keep their new values.
                if (this.xvdsApi.WI_GetFaultCodeAttributeBinInfo(this.module.Handle, this.vehicleIndex,
                    this.componentIndex, this.faultGroupIndex, this.faultIndex, index, DescriptionType.Long,
                    sbDescription, (short)sbDescription.Capacity, out nameString, 256) != (short)XvdsResult.OK)
                {
                    return false;
                }

                short attributeId;
                if (this.xvdsApi.WI_GetFaultCodeAttributeIDByIndex(this.module.Handle, this.groupId, this.faultId,
                    index, out attributeId) != (short)XvdsResult.OK)
                {
                    return false;
                }

                if (this.xvdsApi.WI_GetScaledAttributeByID(this.module.Handle, this.groupId, this.faultId,
                    DescriptionType.Short, attributeId, sbValue, this.key) != (short)XvdsResult.OK)
                {
                    return false;
                }

                string description = sbDescription.ToString();
                string name = nameString.ToUpper();
                string value = sbValue.ToString();

                // Matching is by prefix, so order matters: a longer name must be tested before any
                // shorter name that is its prefix. FMI_DESCRIPTION comes before FMI, ID_TYPE_FLAG
                // before ID_TYPE before ID, STATUS_FLAG before STATUS, and FTB_DESCRIPTION before
                // the exact FTB match.
                if (name.StartsWith("FLASH_CODE", StringComparison.Ordinal))
                {
                    this.flashCode = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("FMI_DESCRIPTION", StringComparison.Ordinal))
                {
                    this.fmiDescription = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("FMI", StringComparison.Ordinal))
                {
                    this.fmi = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("ID_TYPE_FLAG", StringComparison.Ordinal))
                {
                    // The flag takes precedence over the ID_TYPE text fallback below; a flag value
                    // that will not parse is ignored yet still counts as present.
                    haveIdTypeFlag = true;
                    try
                    {
                        int x = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        // The flag is inverted: 0 means PID and any non-zero value means not PID.
                        // For example, "0" gives isPid = true.
                        this.isPid = !Convert.ToBoolean(x);
                    }
                    catch (FormatException) { }
                }
                else if (name.StartsWith("ID_TYPE", StringComparison.Ordinal))
                {
                    this.idType = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("ID", StringComparison.Ordinal))
                {
                    this.id = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("OCCURRENCES", StringComparison.Ordinal))
                {
                    this.occurrences = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("SHOWASSOCIATEDPARAMETER", StringComparison.Ordinal))
                {
                    // The attribute's presence alone turns this on; its value is not read.
                    this.showAssociatedParameter = true;
                }
                else if (name.StartsWith("STATUS_FLAG", StringComparison.Ordinal))
                {
                    haveStatusFlag = true;
                    try
                    {
                        int x = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        // Any non-zero value marks the code active. For example, "2" gives true
                        // and "0" gives false.
                        this.isActive = Convert.ToBoolean(x);
                    }
                    catch (FormatException) { }
                }
                else if (name.StartsWith("STATUS", StringComparison.Ordinal))
                {
                    this.status = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("GROUP", StringComparison.Ordinal))
                {
                    this.group = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("FIRST_OCCURRENCE", StringComparison.Ordinal))
                {
                    this.firstOccurrence = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("LAST_OCCURRENCE", StringComparison.Ordinal))
                {
                    this.lastOccurrence = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("SECURITY_LEVEL", StringComparison.Ordinal))
                {
                    this.securityLevel = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("FTB_DESCRIPTION", StringComparison.Ordinal))
                {
                    ftbDescription = new FaultCodeAttribute(description, name, value);
                }
                else if (name.Equals("FTB", StringComparison.Ordinal))
                {
                    ftb = new FaultCodeAttribute(description, name, value);
                }
                else if (name.Equals("REPAIRCONNECTPROTOCOL", StringComparison.Ordinal))
                {
                    // Both names fill the same field; if both arrive, whichever comes later wins.
                    reportingEcuProtocol = new FaultCodeAttribute(description, name, value);
                }
                else if (name.Equals("REPORTINGECUPROTOCOL", StringComparison.Ordinal))
                {
                    reportingEcuProtocol = new FaultCodeAttribute(description, name, value);
                }
                else if (name.Equals("REPAIRCONNECT_SOURCE_ADDRESS", StringComparison.Ordinal))
                {
                    reportingEcuSourceAddress = new FaultCodeAttribute(description, name, value);
                }
                else if (name.StartsWith("REPORTINGECUADDRESS", StringComparison.Ordinal))
                {
                    reportingEcuSourceAddress = new FaultCodeAttribute(description, name, value);
                }
                else if (name.Equals("SPN", StringComparison.OrdinalIgnoreCase))
                {
                    spn = new FaultCodeAttribute(description, name, value);
                }
            }

            // Used only when no ID_TYPE_FLAG was seen. If no ID_TYPE attribute arrived, idType
            // holds its default value and its Value is read as it stands.
            if (!haveIdTypeFlag && !string.IsNullOrEmpty(this.idType.Value))
            {
                this.isPid = string.Compare(this.idType.Value, "PID", StringComparison.OrdinalIgnoreCase) == 0;
            }

            // Text fallback when no STATUS_FLAG was seen: "ACTIVE" or "CURRENT" in any case sets
            // active. Other text leaves isActive at its previous value; it is never set false
            // here.
            if (!haveStatusFlag && !string.IsNullOrEmpty(this.status.Value))
            {
                if (string.Compare(this.status.Value, "ACTIVE", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.isActive = true;
                }
                else if (string.Compare(this.status.Value, "CURRENT", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.isActive = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the datapoints associated with the fault code.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool GetAssociatedDatapoints()
        {
            short count;
            var faultParameters = new uint[MaxAssociatedDatapoints];

            // The list is cleared before the call, so a failure leaves it empty rather than
            // holding stale entries.
            this.listAssociatedDatapoints.Clear();

            if (this.xvdsApi.WI_GetFaultRelatedVDSIDs(this.module.Handle, (uint)this.faultId, (short)faultParameters.Length, faultParameters, out count) != (short)XvdsResult.OK)
            {
                return false;
            }
            // count comes from the interface and is used as is to index the 128-entry buffer.
            for (short i = 0; i < count; i++)
            {
                var datapoint = new XvdsDatapoint(this.module, this.xvdsApi, faultParameters[i]);
                // Each datapoint is filled with descriptions and value-with-units before it is
                // added; failures from these calls are not checked.
                datapoint.UpdateDescriptions();
                datapoint.UpdateAttributes(DatapointAttributes.ValueWithUnits);
                this.listAssociatedDatapoints.Add(datapoint);
            }
            return true;
        }

        /// <summary>
        /// Gets the code tips for the fault code.
        /// </summary>
        /// <returns>Code tips for given fault code if success; otherwise null.</returns>
        public string GetCodeTips()
        {
            // The first call is made with a zero-capacity buffer so the interface reports the size
            // it needs; the loop then reallocates and retries while it returns ErrorBufferSize.
            var size = (short)0;
            var codeTipsMessage = new StringBuilder(size);
            var result = XvdsResult.ErrorBufferSize;

            while (result == XvdsResult.ErrorBufferSize)
            {
                result = (XvdsResult)this.xvdsApi.WI_GetFaultCodeTips(this.module.Handle, this.groupId, this.faultId,
                    codeTipsMessage, out size);
                if (result != XvdsResult.OK)
                {
                    if (result == XvdsResult.ErrorBufferSize)
                    {
                        codeTipsMessage = new StringBuilder(size);
                    }
                }
                else
                {
                    return codeTipsMessage.ToString();
                }
            }

            // Any result other than OK or ErrorBufferSize ends the loop and returns null.
            return null;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Shifted XOR of the same four fields that equality compares, so equal codes hash
            // equal. faultId is narrowed to int, and the shifts overlap, so collisions are
            // possible.
            return this.module.Handle << 24 ^ this.groupId << 16 ^ (int)this.faultId << 8 ^ this.key;
        }

        /// <summary>
        /// Gets the indexes of the Fault Code.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool GetIndexInformation()
        {
            short vehicleIndex;
            short componentIndex;
            short faultGroupIndex;

            if (this.xvdsApi.WI_GetIndexValuesForFaultGroupByID(this.module.Handle, (uint)this.groupId,
                out vehicleIndex, out componentIndex, out faultGroupIndex) != (short)XvdsResult.OK)
            {
                return false;
            }

            // The group indexes are stored even if the fault-index lookup below fails.
            this.vehicleIndex = vehicleIndex;
            this.componentIndex = componentIndex;
            this.faultGroupIndex = faultGroupIndex;

            short faultIndex;
            if (this.xvdsApi.WI_GetFaultCodeIndexByBinaryNumber(this.module.Handle, vehicleIndex, componentIndex,
                    faultGroupIndex, this.faultId, out faultIndex) != (short)XvdsResult.OK)
            {
                // A failed index lookup is not an error: the code is marked undefined, faultIndex
                // stays at its previous value, and the method still returns true.
                this.isDefined = false;
            }
            else
            {
                this.faultIndex = faultIndex;
                this.isDefined = true;
            }

            return true;
        }

        /// <summary>
        /// Gets basic information about a fault code.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool GetBasicInformation()
        {
            this.description = this.GetFaultDescription(DescriptionType.Long);
            this.alternateDescription = this.GetFaultDescription(DescriptionType.Alternate);

            // Success depends only on the long description; the alternate description may be null.
            return !string.IsNullOrEmpty(this.description);
        }

        private string GetFaultDescription(DescriptionType descriptionType)
        {
            // Buffer sizes by description type: short 21, alternate 51, and 256 for everything
            // else.
            int capacity = 256;
            if (descriptionType == DescriptionType.Short)
            {
                capacity = 21;
            }
            else if (descriptionType == DescriptionType.Alternate)
            {
                capacity = 51;
            }

            var buffer = new StringBuilder(capacity);

            string asciiName;
            string referenceUrl;
            long binNumber;
            int readAccessLevel;
            int writeAccessLevel;

            if (this.xvdsApi.WI_GetFaultCodeBinExtendedInfo(this.module.Handle, this.vehicleIndex, this.componentIndex,
                this.faultGroupIndex, this.faultIndex, descriptionType, buffer, (short)buffer.Capacity, out asciiName,
                1024, out binNumber, out readAccessLevel, out writeAccessLevel, out referenceUrl,
                1024) != (short)XvdsResult.OK)
            {
                return null;
            }

            // Side effect: each successful call overwrites the access levels and referenceUrl. The
            // URL field is set from the ReferenceUrl output, not from the ASCII name.
            this.readAccessLevel = readAccessLevel;
            this.writeAccessLevel = writeAccessLevel;
            this.referenceUrl = referenceUrl;

            return buffer.ToString();
        }

        /// <summary>
        /// Gets the attributes of an undefined fault code.
        /// </summary>
        /// <returns>true if successful; otherwise false.</returns>
        public bool UpdateAttributesUndefined()
        {
            // Vehicle application command number used for decoding a code from its raw fault data.
            const short COA_Command = 1017;

            bool isSuccess = false;
            var completedMessage = new StringBuilder(1024);

            // faultData must be set through the internal setter before calling; it is passed to
            // the command unchanged.
            byte[] dataUndefinedDTC = faultData;

            this.module.RunVehicleAppCommand((VehicleAppCommand)COA_Command, completedMessage, dataUndefinedDTC);

            // completedMessage is created above and is never null at this point.
            if (completedMessage != null)
            {
                string[] attributes = XvdsClient.SplitXvdsMessage(completedMessage.ToString());
                if (attributes != null)
                {
                    if (attributes.Length <= 0)
                    {
                        //We do have Undefined DTC but we are unable to decode it
                        return false;
                    }

                    int type;
                    bool haveStatusFlag = false;

                    // A parse failure leaves type as 0, which falls to the default case and
                    // returns false.
                    Util.TryParse(attributes[0], out type);

                    switch (type)
                    {
                        // Positions 1 to 4 are read without a length check; a reply shorter than
                        // five fields throws IndexOutOfRangeException. Fields 5, 6 and 7 are
                        // optional and depend on each other in order.
                        case 1: //PID
                            this.idType = new FaultCodeAttribute(null, null, attributes[1]);
                            this.id = new FaultCodeAttribute(null, null, attributes[2]);
                            this.description = attributes[3];
                            this.status = new FaultCodeAttribute(null, null, attributes[4]);
                            if (attributes.Length > 5)
                            {
                                this.fmi = new FaultCodeAttribute(null, null, attributes[5]);
                                if (attributes.Length > 6)
                                {
                                    this.occurrences = new FaultCodeAttribute(null, null, attributes[6]);
                                    int isActive;
                                    if (attributes.Length > 7 && Util.TryParse(attributes[7], out isActive))
                                    {
                                        haveStatusFlag = true;
                                        this.isActive = Convert.ToBoolean(isActive);
                                    }
                                }
                            }
                            break;
                        // SID layout: group, id, description and status in positions 1 to 4, with
                        // an optional active flag in position 5.
                        case 2: // SID
                            this.group = new FaultCodeAttribute(null, null, attributes[1]);
                            this.id = new FaultCodeAttribute(null, null, attributes[2]);
                            this.description = attributes[3];
                            this.status = new FaultCodeAttribute(null, null, attributes[4]);
                            int isUndefinedDTCActive;
                            if (attributes.Length > 5 && Util.TryParse(attributes[5], out isUndefinedDTCActive))
                            {
                                haveStatusFlag = true;
                                this.isActive = Convert.ToBoolean(isUndefinedDTCActive);
                            }
                            break;
                        default:
                            return isSuccess; // Invalid "Type"
                    }

                    // The same status-text fallback as in UpdateAttributes; an explicit numeric
                    // flag takes precedence.
                    if (!haveStatusFlag && !string.IsNullOrEmpty(this.status.Value))
                    {
                        if (string.Compare(this.status.Value, "ACTIVE", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.isActive = true;
                        }
                        else if (string.Compare(this.status.Value, "CURRENT", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            this.isActive = true;
                        }
                    }
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns a System.String that represents the current object.
        /// </summary>
        /// <returns>A System.String that represents the object.</returns>
        public override string ToString()
        {
            return string.Format("{0}: ModuleName={1}, GroupID={2}, BinNumber={3}, Key={4}",
                base.ToString(), this.module.Name, this.groupId, this.faultId, this.key);
        }

        /// <summary>
        /// Determines whether the specified <see cref="XvdsFaultCode"/> instances are considered equal.
        /// </summary>
        /// <param name="faultCode1">The first <see cref="XvdsFaultCode"/> to compare.</param>
        /// <param name="faultCode2">The second <see cref="XvdsFaultCode"/> to compare.</param>
        /// <returns>
        /// true if the specified <see cref="XvdsFaultCode"/> instances are considered equal; otherwise, false.
        /// </returns>
        public static bool operator ==(XvdsFaultCode faultCode1, XvdsFaultCode faultCode2)
        {
            // Reference check first; this also makes two nulls compare equal.
            if ((object)faultCode1 == (object)faultCode2)
            {
                return true;
            }

            // Casting to object avoids calling this operator recursively.
            if ((object)faultCode1 == null || (object)faultCode2 == null)
            {
                return false;
            }

            return faultCode1.module == faultCode2.module && faultCode1.groupId == faultCode2.groupId &&
                faultCode1.faultId == faultCode2.faultId && faultCode1.key == faultCode2.key;
        }

        /// <summary>
        /// Determines whether the specified <see cref="XvdsFaultCode"/> instances are not considered equal.
        /// </summary>
        /// <param name="faultCode1">The first <see cref="XvdsFaultCode"/> to compare.</param>
        /// <param name="faultCode2">The second <see cref="XvdsFaultCode"/> to compare.</param>
        /// <returns>
        /// true if the specified <see cref="XvdsFaultCode"/> instances are not considered equal; otherwise, false.
        /// </returns>
        public static bool operator !=(XvdsFaultCode faultCode1, XvdsFaultCode faultCode2)
        {
            // Defined through == so the two operators cannot disagree.
            return !(faultCode1 == faultCode2);
        }
        #endregion Functions
    }
}
