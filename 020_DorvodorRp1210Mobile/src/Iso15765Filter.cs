namespace Dorvodor.Rp1210.Mobile
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an ISO-15765 filter for setting in solution in Mobile Data Link
    /// </summary>
    public class Iso15765Filter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Iso15765Filter"/> class.
        /// </summary>
        public Iso15765Filter()
        {
            // All values start at zero, so a filter that is deserialized without some XML elements
            // keeps zero for them.
            this.Filter = 0;
            this.SelectedCAN = 0;
            this.ExternalAddressMask = 0;
            this.ExternalAddressHeader = 0;
        }

        /// <summary>
        /// Gets or sets the PGN filter.
        /// </summary>
        [XmlElement("filter")]
        public ulong Filter { get; set; }

        /// <summary>
        /// Gets or sets the CAN addressing scheme.
        /// </summary>
        [XmlElement("selectedCAN")]
        public short SelectedCAN { get; set; }

        /// <summary>
        /// Gets or sets the 'external' address mask.
        /// </summary>
        [XmlElement("extAddrMask")]
        public byte ExternalAddressMask { get; set; }

        /// <summary>
        /// Gets or sets the 'external' address header.
        /// </summary>
        [XmlElement("extAddrHeader")]
        public byte ExternalAddressHeader { get; set; }
    }
}
