namespace Dorvodor.Rp1210.Mobile
{
    /// <summary>
    /// Represents the ISO-15765 flow control defaults.
    /// </summary>
    public struct Iso15765FlowControl
    {
        #region Fields

        /// <summary>
        /// The CAN address type
        /// </summary>
        public short canAddressType;

        /// <summary>
        /// The incoming address
        /// </summary>
        public uint incomingAddress;

        /// <summary>
        /// The outgoing address
        /// </summary>
        public uint outgoingAddress;

        /// <summary>
        /// The incoming external address
        /// </summary>
        public byte incomingExternalAddress;

        /// <summary>
        /// The outgoing external address
        /// </summary>
        public byte outgoingExternalAddress;

        /// <summary>
        /// The block size
        /// </summary>
        public byte blockSize;

        /// <summary>
        /// The separation time
        /// </summary>
        public byte separationTime;

        /// <summary>
        /// Specifies if flow control has been set
        /// </summary>
        public bool isFlowSet;

        /// <summary>
        /// The transmit separation time
        /// </summary>
        public ushort txSeparationTime;

        /// <summary>
        /// Specifies if the ECU's TX Separation time should be used
        /// </summary>
        public bool useEcuTxSeparationTime;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Gets or sets the CAN address type
        /// </summary>
        public short CANAddressType
        {
            // This struct is a value type: reading Iso15765FlowControl from the client returns a
            // copy, so changing a property on that copy does not update the client until the whole
            // struct is assigned back.
            get
            {
                return this.canAddressType;
            }

            // The public fields and these properties share the same storage, so setting either one
            // is enough.
            set
            {
                this.canAddressType = value;
            }
        }

        /// <summary>
        /// Gets or sets the incoming address
        /// </summary>
        public uint IncomingAddress
        {
            get
            {
                return this.incomingAddress;
            }

            set
            {
                this.incomingAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the outgoing address
        /// </summary>
        public uint OutgoingAddress
        {
            get
            {
                return this.outgoingAddress;
            }

            set
            {
                this.outgoingAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the incoming external address
        /// </summary>
        public byte IncomingExternalAddress
        {
            get
            {
                return this.incomingExternalAddress;
            }

            set
            {
                this.incomingExternalAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the outgoing external address
        /// </summary>
        public byte OutgoingExternalAddress
        {
            get
            {
                return this.outgoingExternalAddress;
            }

            set
            {
                this.outgoingExternalAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the block size
        /// </summary>
        public byte BlockSize
        {
            get
            {
                return this.blockSize;
            }

            set
            {
                this.blockSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the separation time
        /// </summary>
        public byte SeparationTime
        {
            get
            {
                return this.separationTime;
            }

            set
            {
                this.separationTime = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether flow control has been set
        /// </summary>
        public bool IsFlowSet
        {
            get
            {
                return this.isFlowSet;
            }

            // No property here sets IsFlowSet automatically; callers must set it themselves after
            // filling in the other values.
            set
            {
                this.isFlowSet = value;
            }
        }

        /// <summary>
        /// Gets or sets the transmit separation time
        /// </summary>
        public ushort TXSeparationTime
        {
            get
            {
                return this.txSeparationTime;
            }

            set
            {
                this.txSeparationTime = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ECU's TX Separation time should be used.
        /// </summary>
        public bool UseEcuTxSeparationTime
        {
            get
            {
                return this.useEcuTxSeparationTime;
            }

            set
            {
                this.useEcuTxSeparationTime = value;
            }
        }

        #endregion Properties
    }
}
