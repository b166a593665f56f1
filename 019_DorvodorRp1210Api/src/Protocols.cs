namespace Dorvodor.Rp1210Api
{
    /// <summary>
    /// The protocol families a vendor INI can list; see the Protocol constructor for how a
    /// description maps to one.
    /// </summary>
    public enum Protocols
    {
        Other,
        J1708,
        J1939,
        ISO15765_J1939,
        J1850,
        J1850_104K,
        J1850_416K,
        CAN,
        ISO15765,
        J1939_250,
        J1939_500,
        VirtualJ1708,

        /// <summary>
        /// J1587 messages travel on the J1708 link.
        /// </summary>
        J1587 = J1708,

        SAE_J1939 = J1939,
    }
}
