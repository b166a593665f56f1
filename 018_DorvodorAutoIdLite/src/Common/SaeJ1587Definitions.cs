/*
 * Holds SAE J1587 message identifiers as byte-backed Mids and parameter identifiers as Pids, each
 * with an explicit value and its hex form in a comment.
 */
namespace Dorvodor.AutoId.Lite.Common
{
    public class SaeJ1587Definitions
    {
        public enum Mids : byte
        {
            GlobalSend_SourceAddress = 0,
            Engine1_SourceAddress = 128, /* 80h */
            Transmission_SourceAddress = 130, /* 82h */
            BrakesPowerUnit_SourceAddress = 136, /* 88h */
            BrakesTrailer1_SourceAddress = 137, /* 89h */
            BrakesTrailer2_SourceAddress = 138, /* 8Ah */
            BrakesTrailer3_SourceAddress = 139, /* 8Bh */
            OffBoardDiagnostics1_SourceAddress = 172 /* ACh */
        }

        /// <summary>
        /// Pids keeps the default int type, unlike Mids, so comparing a member with a received byte
        /// needs a cast.
        /// </summary>
        public enum Pids
        {
            VehicleIdentificationNumber = 237, /* EDh */
            ComponenIdentification = 243 /* F3h */
        }
    }
}
