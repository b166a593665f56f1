namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing various protocol types.
    /// </summary>
    public enum Protocol : short
    {
        /// <summary>
        /// No protocol / unknown.
        /// </summary>
        None = -1,


        /// <summary>
        /// SAE J1708
        /// </summary>
        J1708 = 0,


        /// <summary>
        /// OBD-II
        /// </summary>
        OBDII = 1,


        /// <summary>
        /// SAE J1939
        /// </summary>
        J1939 = 2,


        /// <summary>
        /// Proprietary 160 baud diagnostic link protocol.
        /// </summary>
        _160BAUD = 3,


        /// <summary>
        /// SAE J1850 - PWM
        /// </summary>
        J1850PWM = 4,


        /// <summary>
        /// SAE J1850 - VPW
        /// </summary>
        J1850VPW = 5,


        /// <summary>
        /// SAE J2284 (CAN @500 kbit/s)
        /// </summary>
        CAN500 = 6,


        /// <summary>
        /// Proprietary diagnostic link protocol @ 9600 baud
        /// </summary>
        ALDL9600 = 7,


        /// <summary>
        /// ISO 9141 - a proprietary diagnostic link
        /// </summary>
        ISO9141 = 8,


        /// <summary>
        /// ISO 15765 - CAN protocol (not a proprietary DLL)
        /// </summary>
        ISO15765 = 9,


        /// <summary>
        /// Proprietary diagnostic link protocol (8192 baud)
        /// </summary>
        ALDL8192 = 10,


        /// <summary>
        /// ISO 14230 - Keyword protocol (KW2000)
        /// </summary>
        KW2000 = 11,


        /// <summary>
        /// Proprietary diagnostic link protocol (HUMMER)
        /// </summary>
        HUMMER_ALDL = 12,


        /// <summary>
        /// ISO 14230 - Keyword protocol (KWP2000)
        /// </summary>
        KWP2000 = 13,

        J1939_250 = 14,

        VirtualJ1708 = 15,

        Mdi = 16,

        Hgw = 17,

        J1939Tp = 18,

        Uds = 19,
    }
}
