/*
 * Converts between the two protocol enums and between a small set of J1939 source addresses and
 * J1587 MIDs. The result of ConvertProtocol can feed ConvertAddress, whose protocol argument picks
 * which way an address is mapped. The two private address tables are exact inverses over three
 * pairs, and anything else gives -1.
 */
using Dorvodor.Rp1210Api;
using Dorvodor.Xvds;

namespace Dorvodor.AutoId.Lite.Common
{
    public static class Conversions
    {
        /// <summary>
        /// Any protocol type without a case returns None rather than throwing.
        /// </summary>
        public static Dorvodor.Xvds.Protocol ConvertProtocol(this Dorvodor.Rp1210Api.Protocol protocol)
        {
            switch (protocol.ProtocolType)
            {
                case Protocols.J1708:
                    return Dorvodor.Xvds.Protocol.J1708;

                case Protocols.J1939:
                    return Dorvodor.Xvds.Protocol.J1939;

                case Protocols.J1939_250:
                    return Dorvodor.Xvds.Protocol.J1939_250;

                // J1939_500 folds into plain J1939, so ConvertAddress treats its addresses as
                // J1939. J1939_250 stays distinct, and ConvertAddress then returns -1 for it.
                case Protocols.J1939_500:
                    return Dorvodor.Xvds.Protocol.J1939;

                case Protocols.VirtualJ1708:
                    return Dorvodor.Xvds.Protocol.VirtualJ1708;

                default:
                    return Dorvodor.Xvds.Protocol.None;
            }
        }

        /// <summary>
        /// The protocol names the bus the address came from. For example, (3, J1939) gives 130 and
        /// (130, J1708) gives 3. Any other protocol, J1939_250 and VirtualJ1708 included, gives -1,
        /// the same value as an unmapped address.
        /// </summary>
        public static short ConvertAddress(this short address, Dorvodor.Xvds.Protocol protocol)
        {
            if (protocol == Dorvodor.Xvds.Protocol.J1939)
            {
                return ConvertFromJ1939ToJ1587Address(address);
            }

            if (protocol == Dorvodor.Xvds.Protocol.J1708)
            {
                return ConvertFromJ1587ToJ1939Address(address);
            }

            return -1;
        }

        /// <summary>
        /// Three pairs: 0↔128, 3↔130 and 11↔136. Their names in the ModuleDescriptions tables line
        /// up: Engine #1, transmission and brakes.
        /// </summary>
        private static short ConvertFromJ1939ToJ1587Address(short address)
        {
            switch (address)
            {
                case 0:
                    return 128;

                case 3:
                    return 130;

                case 11:
                    return 136;

                default:
                    return -1;
            }
        }

        private static short ConvertFromJ1587ToJ1939Address(short address)
        {
            switch (address)
            {
                case 128:
                    return 0;

                case 130:
                    return 3;

                case 136:
                    return 11;

                default:
                    return -1;
            }
        }
    }
}
