/*
 * Turns a bus address into display text by switch lookups, with no state shared between calls.
 * GetModuleDescription dispatches on the exact protocol type: J1939 goes to
 * GetJ1939ModuleDescription and J1708 to GetJ1587Address. Every other type gets a generic text
 * carrying the address. The two generic tables never return null; unlisted numbers come back as an
 * "Unknown/Reserved" text with the number in decimal. The brand tables are separate entry points
 * that GetModuleDescription never calls.
 */
using Dorvodor.Rp1210Api;

namespace Dorvodor.AutoId.Lite.Common
{
    /// <summary>
    /// Static lookups from a bus address to a readable module name. The J1939 and J1587 tables are
    /// generic. The Welvelia and Melvalin tables give brand-specific names and apply only when the
    /// protocol type is exactly J1939.
    /// </summary>
    public class ModuleDescriptions
    {
        /// <summary>
        /// Keys are J1939 source addresses. Names exist for 0x00–0x5B, 0x9F–0xD0 and 0xE4–0xFB.
        /// Everything else reaches the default: 0x5C–0x9E, 0xD1–0xE3, 0xFC–0xFF and any uint above
        /// 255. For example, 0x80 (128) gets the default text here, while GetJ1587Address maps the
        /// same number to "Engine #1".
        /// </summary>
        public static string GetJ1939ModuleDescription(uint ecuAddress)
        {
            switch (ecuAddress)
            {
                // Addresses 0x00 through 0x5B run without gaps, one name each. Nothing is computed
                // from the number, so a new address needs its own case.
                case 0x0:
                    return "Engine #1";

                case 0x01:
                    return "Engine #2";

                case 0x02:
                    return "Turbocharger";

                case 0x03:
                    return "Transmission #1";

                case 0x04:
                    return "Transmission #2";

                case 0x05:
                    return "Shift Console - Primary";

                case 0x06:
                    return "Shift Console - Secondary";

                case 0x07:
                    return "Power TakeOff - (Main or Rear)";

                case 0x08:
                    return "Axle - Steering";

                case 0x09:
                    return "Axle - Drive #1";

                case 0x0A:
                    return "Axle - Drive #2";

                case 0x0B:
                    return "Brakes - System Controller";

                case 0x0C:
                    return "Brakes - Steer Axle";

                case 0x0D:
                    return "Brakes - Drive axle #1";

                case 0x0E:
                    return "Brakes - Drive Axle #2";

                case 0x0F:
                    return "Retarder - Engine";

                case 0x10:
                    return "Retarder - Driveline";

                case 0x11:
                    return "Cruise Control";

                case 0x12:
                    return "Fuel System";

                case 0x13:
                    return "Steering Controller";

                case 0x14:
                    return "Suspension - Steer Axle";

                case 0x15:
                    return "Suspension - Drive Axle #1";

                case 0x16:
                    return "Suspension - Drive Axle #2";

                case 0x17:
                    return "Instrument Cluster #1";

                case 0x18:
                    return "Trip Recorder";

                case 0x19:
                    return "Passenger-Operator Climate Control #1";

                case 0x1A:
                    return "Alternator/Electrical Charging System";

                case 0x1B:
                    return "Aerodynamic Control";

                case 0x1C:
                    return "Vehicle Navigation";

                case 0x1D:
                    return "Vehicle Security";

                case 0x1E:
                    return "Electrical System";

                case 0x1F:
                    return "Starter System";

                case 0x20:
                    return "Tractor-Trailer Bridge #1";

                case 0x21:
                    return "Body Controller";

                case 0x22:
                    return "Auxiliary Valve Control or Engine  Air System Valve Control";

                case 0x23:
                    return "Hitch Control";

                case 0x24:
                    return "Power TakeOff(Front or Secondary)";

                case 0x25:
                    return "Off Vehicle Gateway";

                case 0x26:
                    return "Virtual Terminal(in cab)";

                case 0x27:
                    return "Management Computer #1";

                case 0x28:
                    return "Cab Display #1";

                case 0x29:
                    return "Retarder, Exhaust, Engine #1";

                case 0x2A:
                    return "Headway Controller";

                case 0x2B:
                    return "On-Board Diagnostic Unit";

                case 0x2C:
                    return "Retarder, Exhaust, Engine #2";

                case 0x2D:
                    return "Endurance Braking System";

                case 0x2E:
                    return "Hydraulic Pump Controller";

                case 0x2F:
                    return "Suspension - System Controller #1";

                case 0x30:
                    return "Pneumatic - System Controller";

                case 0x31:
                    return "Cab Controller - Primary";

                case 0x32:
                    return "Cab Controller - Secondary";

                case 0x33:
                    return "Tire Pressure Controller";

                case 0x34:
                    return "Ignition Control Module #1";

                case 0x35:
                    return "Ignition Control Module #2";

                case 0x36:
                    return "Seat Control #1";

                case 0x37:
                    return "Lighting - Operator Controls";

                case 0x38:
                    return "Rear Axle Steering Controller #1";

                case 0x39:
                    return "Water Pump Controller";

                case 0x3A:
                    return "Passenger-Operator Climate Control #2";

                case 0x3B:
                    return "Transmission Display - Primary";

                case 0x3C:
                    return "Transmission Display - Secondary";

                case 0x3D:
                    return "Exhaust Emission Controller";

                case 0x3E:
                    return "Vehicle Dynamic Stability Controller";

                case 0x3F:
                    return "Oil Sensor";

                case 0x40:
                    return "Suspension - System Controller #2";

                case 0x41:
                    return "Information System Controller #1";

                case 0x42:
                    return "Ramp Control";

                case 0x43:
                    return "Clutch/Converter Unit";

                case 0x44:
                    return "Auxiliary Heater #1";

                case 0x45:
                    return "Auxiliary Heater #2";

                case 0x46:
                    return "Engine Valve Controller";

                case 0x47:
                    return "Chassis Controller #1";

                case 0x48:
                    return "Chassis Controller #2";

                case 0x49:
                    return "Propulsion Battery Charger";

                case 0x4A:
                    return "Communications Unit, Cellular";

                case 0x4B:
                    return "Communications Unit, Satellite";

                case 0x4C:
                    return "Communications Unit, Radio";

                case 0x4D:
                    return "Steering Column Unit";

                case 0x4E:
                    return "Fan Drive Controller";

                case 0x4F:
                    return "Seat Control #2";

                case 0x50:
                    return "Parking brake controller";

                case 0x51:
                    return "Aftertreatment #1 system gas intake";

                case 0x52:
                    return "Aftertreatment #1 system gas outlet";

                case 0x53:
                    return "Safety Restraint System";

                case 0x54:
                    return "Cab Display #2";

                case 0x55:
                    return "Diesel Particulate Filter Controller";

                case 0x56:
                    return "Aftertreatment #2 system gas intake";

                case 0x57:
                    return "Aftertreatment #2 system gas outlet";

                case 0x58:
                    return "Safety Restraint System #2";

                case 0x59:
                    return "Atmospheric Sensor";

                case 0x5A:
                    return "Powertrain Control Module";

                case 0x5B:
                    return "Power Systems Manager";

                // These four cases sit ahead of 0x9F in the source. Case order in a C# switch does
                // not affect matching, so they behave as if they were placed in numeric order.
                case 0xF8:
                    return "File Server / Printer";

                case 0xF9:
                    return "Off Board Diagnostic-Service Tool #1";

                case 0xFA:
                    return "Off Board Diagnostic-Service Tool #2";

                case 0xFB:
                    return "On-Board Data Logger";

                // The listing resumes at 0x9F. 0x9F–0xA7 are single devices, and the trailer
                // blocks start right after them.
                case 0x9F:
                    return "Roadway Information System";

                case 0xA0:
                    return "Advanced emergency braking system";

                case 0xA1:
                    return "Fifth Wheel Smart Systems";

                case 0xA2:
                    return "Slope Sensor";

                case 0xA3:
                    return "Catalyst Fluid Sensor";

                case 0xA4:
                    return "On Board Diagnostic Unit #2";

                case 0xA5:
                    return "Rear Steering Axle Controller #2";

                case 0xA6:
                    return "Rear Steering Axle Controller #3";

                case 0xA7:
                    return "Instrument Cluster #2";

                // Trailer blocks are eight addresses each, and the trailer number counts down as
                // the address rises: 0xA8 starts #5, 0xB0 #4, 0xB8 #3, 0xC0 #2 and 0xC8 #1. The
                // offset within a block picks the role: +0 bridge, +1 lighting, +2 brakes, +3
                // reefer, +4 cargo, +5 chassis, and +6 and +7 both give "Other devices". For
                // example, 0xBA is 0xB8 + 2, which gives trailer #3 brakes.
                case 0xA8:
                    return "Trailer #5 Bridge";

                case 0xA9:
                    return "Trailer #5 Lighting-electrical";

                case 0xAA:
                    return "Trailer #5 Brakes (ABS-EBS)";

                case 0xAB:
                    return "Trailer #5 Reefer";

                case 0xAC:
                    return "Trailer #5 Cargo";

                case 0xAD:
                    return "Trailer #5 Chassis-Suspension";

                case 0xAE:
                    return "Other Trailer #5 Devices";

                // Offsets +6 and +7 return identical text in every trailer block. The name alone
                // therefore cannot tell which of the two addresses it came from.
                case 0xAF:
                    return "Other Trailer #5 Devices";

                case 0xB0:
                    return "Trailer #4 Bridge";

                case 0xB1:
                    return "Trailer #4 Lighting-electrical";

                case 0xB2:
                    return "Trailer #4 Brakes (ABS-EBS)";

                case 0xB3:
                    return "Trailer #4 Reefer";

                case 0xB4:
                    return "Trailer #4 Cargo";

                case 0xB5:
                    return "Trailer #4 Chassis-Suspension";

                case 0xB6:
                    return "Other Trailer #4 Devices";

                case 0xB7:
                    return "Other Trailer #4 Devices";

                case 0xB8:
                    return "Trailer #3 Bridge";

                case 0xB9:
                    return "Trailer #3 Lighting-electrical";

                case 0xBA:
                    return "Trailer #3 Brakes (ABS-EBS)";

                case 0xBB:
                    return "Trailer #3 Reefer";

                case 0xBC:
                    return "Trailer #3 Cargo";

                case 0xBD:
                    return "Trailer #3 Chassis-Suspension";

                case 0xBE:
                    return "Other Trailer #3 Devices";

                case 0xBF:
                    return "Other Trailer #3 Devices";

                case 0xC0:
                    return "Trailer #2 Bridge";

                case 0xC1:
                    return "Trailer #2 Lighting-electrical";

                case 0xC2:
                    return "Trailer #2 Brakes (ABS-EBS)";

                case 0xC3:
                    return "Trailer #2 Reefer";

                case 0xC4:
                    return "Trailer #2 Cargo";

                case 0xC5:
                    return "Trailer #2 Chassis-Suspension";

                case 0xC6:
                    return "Other Trailer #2 Devices";

                case 0xC7:
                    return "Other Trailer #2 Devices";

                case 0xC8:
                    return "Trailer #1 Bridge";

                case 0xC9:
                    return "Trailer #1 Lighting-electrical";

                case 0xCA:
                    return "Trailer #1 Brakes (ABS-EBS)";

                case 0xCB:
                    return "Trailer #1 Reefer";

                case 0xCC:
                    return "Trailer #1 Cargo";

                case 0xCD:
                    return "Trailer #1 Chassis-Suspension";

                case 0xCE:
                    return "Other Trailer #1 Devices";

                case 0xCF:
                    return "Other Trailer #1 Devices";

                // 0xD0 returns this literal sentence as its name; no range lookup happens. 0xD1
                // through 0xE3 have no case and fall to the default.
                case 0xD0:
                    return "thru 227 are reserved for future assignment by SAE";

                // Names resume at 0xE4 and run without gaps to 0xF7. They then continue with the
                // 0xF8–0xFB cases written earlier in the switch.
                case 0xE4:
                    return "Steering Input Unit";

                case 0xE5:
                    return "Body Controller #2";

                case 0xE6:
                    return "Body-to-Vehicle Interface Control";

                case 0xE7:
                    return "Articulation Turntable Control";

                case 0xE8:
                    return "Forward Road Image Processor";

                case 0xE9:
                    return "Door Controller #3";

                case 0xEA:
                    return "Door Controller #4";

                case 0xEB:
                    return "Tractor/Trailer Bridge #2";

                case 0xEC:
                    return "Door Controller #1";

                case 0xED:
                    return "Door Controller #2";

                case 0xEE:
                    return "Tachograph";

                case 0xEF:
                    return "Electric Propulsion Control Unit #1";

                case 0xF0:
                    return "Electric Propulsion Control Unit #2";

                case 0xF1:
                    return "Electric Propulsion Control Unit #3";

                case 0xF2:
                    return "Electric Propulsion Control Unit #4";

                case 0xF3:
                    return "Battery Pack Monitor #1";

                // This address and the next two carry two names in one string, separated by " / ".
                // Code that matches on the text has to use the whole combined string.
                case 0xF4:
                    return "Battery Pack Monitor #2 / APU #4";

                case 0xF5:
                    return "Battery Pack Monitor #3 / APU #3";

                case 0xF6:
                    return "Battery Pack Monitor #4 / APU #2";

                case 0xF7:
                    return "Auxiliary Power Unit (APU) #1";

                // The address is printed in decimal, unlike the hex in the Welvelia fallback. For
                // example, 0xD1 gives "Unknown/Reserved (SA 209)".
                default:
                    return string.Format("{0} (SA {1})", "Unknown/Reserved", ecuAddress);
            }
        }

        /// <summary>
        /// Takes a byte, so only 0x00–0xFF can arrive. With longDescription false, entries that
        /// have a short code return it. 0x03, 0x05, 0x07, 0x13, 0x26, 0x8C, 0x95, 0xC6, 0xF0 and
        /// 0xFB return the same short code either way.
        /// </summary>
        internal static string GetWelveliaModuleDescription(Protocol protocol, byte sourceAddress, bool longDescription = true)
        {
            // This check is the only source of null here, because every address past it gets a
            // name or the hex fallback. J1939_250 and J1939_500 also land here.
            if (protocol.ProtocolType != Protocols.J1939)
            {
                return null;
            }

            // Several keys match the generic J1939 table but name the unit differently: 0x00 gives
            // "Engine Control Unit" here against "Engine #1" there. 0x14, 0x37 and 0x4C give the
            // same long text in both tables.
            switch (sourceAddress)
            {
                case 0x00:
                    return longDescription ? "Engine Control Unit" : "ECU";

                case 0x03:
                    return "PTP";

                case 0x05:
                    return "TIP";

                case 0x06:
                    return longDescription ? "Cruise Control" : "EIC";

                case 0x07:
                    return "RPT";

                case 0x13:
                    return "XSC";

                case 0x14:
                    return longDescription ? "Suspension - Steer Axle" : "SFA";

                case 0x19:
                    return longDescription ? "Automatic Temperature Controller" : "ATC";

                case 0x22:
                    return longDescription ? "SCV CAN Controller" : "SCC";

                case 0x23:
                    return longDescription ? "Rear Hitch Control" : "HCC";

                case 0x26:
                    return "VTi";

                case 0x28:
                    return longDescription ? "Front Console Display" : "PDU";

                case 0x2B:
                    return longDescription ? "Implement Message Service" : "MPD";

                case 0x31:
                    return longDescription ? "Cab Controller" : "OIC";

                case 0x32:
                    return longDescription ? "Electrical System Controller" : "CLC";

                case 0x36:
                    return longDescription ? "Seat Controller" : "ASU";

                case 0x37:
                    return longDescription ? "Lighting - Operator Controls" : "RLC";

                case 0x47:
                    return longDescription ? "Chassis Controller" : "CCU";

                case 0x4C:
                    return longDescription ? "Communications Unit, Radio" : "CRU";

                // 0x8B, 0x8C, 0x91, 0x95 and 0x98 fall in the generic table's gap between 0x5C and
                // 0x9E. That table would give them only its Unknown/Reserved text.
                case 0x8B:
                    return longDescription ? "Cab Switch Module, Console" : "CSM";

                case 0x8C:
                    return "AIC";

                case 0x91:
                    return longDescription ? "Instrument Cluster" : "FCC";

                case 0x95:
                    return "VLC";

                case 0x98:
                    return longDescription ? "Hitch Valve 01" : "HV1";

                // 0xA1–0xA4 are numbered valves here. The generic table gives the same addresses
                // other names, such as Fifth Wheel Smart Systems for 0xA1.
                case 0xA1:
                    return longDescription ? "SCV Valve 01" : "SV1";

                case 0xA2:
                    return longDescription ? "SCV Valve 02" : "SV2";

                case 0xA3:
                    return longDescription ? "SCV Valve 03" : "SV3";

                case 0xA4:
                    return longDescription ? "SCV Valve 04" : "SV4";

                case 0xB9:
                    return longDescription ? "Vehicle Security" : "ICA";

                case 0xC6:
                    return "XMC";

                case 0xD0:
                    return longDescription ? "Operator Controls - Machine Specific" : "MFC";

                case 0xD2:
                    return longDescription ? "Documentation for Operation" : "DOC";

                case 0xEE:
                    return longDescription ? "Sequence Controller Implement" : "SMi";

                case 0xF0:
                    return "TEC";

                case 0xF8:
                    return longDescription ? "File Server/Printer" : "IFS";

                case 0xFB:
                    return "JDL";

                // An unlisted address gives "SA:" plus two uppercase hex digits, whatever
                // longDescription is. For example, 9 gives "SA:09" and 0x5C gives "SA:5C".
                default:
                    return string.Format("SA:{0}", sourceAddress.ToString("X2"));
            }
        }

        /// <summary>
        /// Uses the same exact-J1939 protocol rule as the Welvelia table. An unlisted address also
        /// returns null, though, so a null result cannot tell a wrong protocol from an unknown
        /// address. Every entry here has distinct long and short forms.
        /// </summary>
        internal static string GetMelvalinModuleDescription(Protocol protocol, byte sourceAddress, bool longDescription = true)
        {
            if (protocol.ProtocolType != Protocols.J1939)
            {
                return null;
            }

            // Eight keys in all. 0x00, 0x01, 0x03, 0x0F, 0x17, 0x27, 0x3D and 0x3E also appear in
            // the generic J1939 table. The long names differ from it except at 0x3D, where both
            // say "Exhaust Emission Controller".
            switch (sourceAddress)
            {
                case 0x00:
                    return longDescription ? "Engine Control Module" : "ECM";

                case 0x01:
                    return longDescription ? "Engine Control Module #2" : "ECM2";

                case 0x03:
                    return longDescription ? "Transmission Control Module" : "TCM";

                case 0x0F:
                    return longDescription ? "Engine Retarder" : "ER";

                case 0x17:
                    return longDescription ? "Right-Hand Cluster" : "RHC";

                case 0x27:
                    return longDescription ? "Display Control Unit" : "DECU";

                case 0x3D:
                    return longDescription ? "Exhaust Emission Controller" : "EEC";

                case 0x3E:
                    return longDescription ? "Rear Axle Stability" : "RAS";
            }

            // Reached when no case matched. A caller that needs text for every address must check
            // for null and fall back on its own, for instance to GetJ1939ModuleDescription.
            return null;
        }

        /// <summary>
        /// Keys are J1587 MIDs, and the result is description text. 0x80 through 0xFA are all
        /// listed without gaps, so only values below 128 or above 250 reach the default. For
        /// example, 251 gives "Unknown/Reserved (MID 251)". The parameter is a uint, so values
        /// above 255 also land in the default.
        /// </summary>
        public static string GetJ1587Address(uint ecuAddress)
        {
            switch (ecuAddress)
            {
                case 0x80:
                    return "Engine #1";

                case 0x81:
                    return "Turbocharger";

                case 0x82:
                    return "Transmission";

                case 0x83:
                    return "Power Takeoff";

                // Power-unit and trailer entries come in runs of four, power unit first and then
                // trailers #1 to #3. The runs are axles (0x84–0x87), brakes (0x88–0x8B),
                // suspension (0x96–0x99), diagnostics (0x9A–0x9D) and tires (0xA6–0xA9). Trailers
                // #4 and #5 appear only at 0xF2–0xF7.
                case 0x84:
                    return "Axle, Power Unit";

                case 0x85:
                    return "Axle, Trailer #1";

                case 0x86:
                    return "Axle, Trailer #2";

                case 0x87:
                    return "Axle, Trailer #3";

                case 0x88:
                    return "Brakes, Power Unit";

                case 0x89:
                    return "Brakes, Trailer #1";

                case 0x8A:
                    return "Brakes, Trailer #2";

                case 0x8B:
                    return "Brakes, Trailer #3";

                case 0x8C:
                    return "Instrument Cluster";

                case 0x8D:
                    return "Trip Recorder";

                case 0x8E:
                    return "Vehicle Management System";

                case 0x8F:
                    return "Fuel System";

                case 0x90:
                    return "Cruise Control";

                case 0x91:
                    return "Road Speed Indicator";

                case 0x92:
                    return "Cab Climate Control";

                case 0x93:
                    return "Cargo Refrigeration/ Heating, Trailer #1";

                case 0x94:
                    return "Cargo Refrigeration/ Heating, Trailer #2";

                case 0x95:
                    return "Cargo Refrigeration/ Heating, Trailer #3";

                case 0x96:
                    return "Suspension, Power Unit";

                case 0x97:
                    return "Suspension, Trailer #1";

                case 0x98:
                    return "Suspension, Trailer #2";

                case 0x99:
                    return "Suspension, Trailer #3";

                case 0x9A:
                    return "Diagnostic Systems, Power Unit";

                case 0x9B:
                    return "Diagnostic Systems, Trailer #1";

                case 0x9C:
                    return "Diagnostic Systems, Trailer #2";

                case 0x9D:
                    return "Diagnostic Systems, Trailer #3";

                case 0x9E:
                    return "Electrical Charging System";

                case 0x9F:
                    return "Proximity Detector, Front";

                case 0xA0:
                    return "Proximity Detector, Rear";

                case 0xA1:
                    return "Aerodynamic Control Unit";

                case 0xA2:
                    return "Vehicle Navigation Unit";

                case 0xA3:
                    return "Vehicle Security";

                case 0xA4:
                    return "Multiplex";

                // This text contains an em dash character, not a hyphen, and so do the texts at
                // 0xB5, 0xBF, 0xDF and 0xE7. Exact string comparisons must use the same character.
                case 0xA5:
                    return ("Communication Unit—Ground");

                case 0xA6:
                    return "Tires, Power Unit";

                case 0xA7:
                    return "Tires, Trailer #1";

                case 0xA8:
                    return "Tires, Trailer #2";

                case 0xA9:
                    return "Tires, Trailer #3";

                case 0xAA:
                    return "Electrical";

                case 0xAB:
                    return "Driver Information Center";

                // "Off - board" has spaces around the hyphen here and at 0xB4 and 0xB6. Other
                // texts use " / " or "/ ", so names should be compared exactly as written.
                case 0xAC:
                    return "Off - board Diagnostics #1";

                case 0xAD:
                    return "Engine Retarder";

                case 0xAE:
                    return "Cranking / Starting System";

                case 0xAF:
                    return "Engine #2";

                case 0xB0:
                    return "Transmission, Additional";

                case 0xB1:
                    return "Particulate Trap System";

                case 0xB2:
                    return "Vehicle Sensors to Data Converter";

                case 0xB3:
                    return "Data Logging Computer";

                case 0xB4:
                    return "Off - board Diagnostics #2";

                case 0xB5:
                    return "Communication Unit—Satellite";

                case 0xB6:
                    return "Off - board Programming Station";

                case 0xB7:
                    return "Engine #3";

                case 0xB8:
                    return "Engine #4";

                case 0xB9:
                    return "Engine #5";

                case 0xBA:
                    return "Engine #6";

                case 0xBB:
                    return "Vehicle Control Head Unit/ Vehicle Management System #2";

                case 0xBC:
                    return "Vehicle Logic Control Unit/ Vehicle Management System #3";

                case 0xBD:
                    return "Vehicle Head Signs";

                case 0xBE:
                    return "Refrigerant Management Protection and Diagnostics";

                case 0xBF:
                    return "Vehicle Location Unit—Differential Correction";

                case 0xC0:
                    return "Front Door Status Unit";

                case 0xC1:
                    return "Middle Door Status Unit";

                case 0xC2:
                    return "Rear Door Status Unit";

                case 0xC3:
                    return "Annunciator Unit";

                case 0xC4:
                    return "Fare Collection Unit";

                case 0xC5:
                    return "Passenger Counter Unit #1";

                case 0xC6:
                    return "Schedule Adherence Unit";

                case 0xC7:
                    return "Route Adherence Unit";

                case 0xC8:
                    return "Environment Monitor Unit / Auxiliary Cab Climate Control";

                case 0xC9:
                    return "Vehicle Status Points Monitor Unit";

                case 0xCA:
                    return "High Speed Communications Unit";

                case 0xCB:
                    return "Mobile Data Terminal Unit";

                case 0xCC:
                    return "Vehicle Proximity, Right Side";

                case 0xCD:
                    return "Vehicle Proximity, Left Side";

                case 0xCE:
                    return "Base Unit (Radio Gateway to Fixed End)";

                case 0xCF:
                    return "Bridge from SAE J1708 Drivetrain Link";

                case 0xD0:
                    return "Maintenance Printer";

                case 0xD1:
                    return "Vehicle Turntable";

                case 0xD2:
                    return "Bus Chassis Identification Unit";

                case 0xD3:
                    return "Smart Card Terminal";

                case 0xD4:
                    return "Mobile Data Terminal";

                case 0xD5:
                    return "Vehicle Control Head Touch Screen";

                case 0xD6:
                    return "Silent Alarm Unit";

                case 0xD7:
                    return "Surveillance Microphone";

                case 0xD8:
                    return "Lighting Control Administrator Unit";

                case 0xD9:
                    return "Tractor / Trailer Bridge, Tractor Mounted";

                case 0xDA:
                    return "Tractor / Trailer Bridge, Trailer Mounted";

                case 0xDB:
                    return "Collision Avoidance Systems";

                case 0xDC:
                    return "Tachograph";

                case 0xDD:
                    return "Driver Information Center #2";

                case 0xDE:
                    return "Driveline Retarder";

                case 0xDF:
                    return "Transmission Shift Console—Primary";

                case 0xE0:
                    return "Parking Heater";

                case 0xE1:
                    return "Weighing System, Axle Group #1/Vehicle";

                case 0xE2:
                    return "Weighing System, Axle Group #2";

                case 0xE3:
                    return "Weighing System, Axle Group #3";

                case 0xE4:
                    return "Weighing System, Axle Group #4";

                case 0xE5:
                    return "Weighing System, Axle Group #5";

                case 0xE6:
                    return "Weighing System, Axle Group #6";

                case 0xE7:
                    return "Communication Unit—Cellular";

                case 0xE8:
                    return "Safety Restraint System";

                case 0xE9:
                    return "Intersection Preemption Emitter";

                case 0xEA:
                    return "Instrument Cluster #2";

                case 0xEB:
                    return "Engine Oil Control System";

                case 0xEC:
                    return "Entry Assist Control #1";

                case 0xED:
                    return "Entry Assist Control #2";

                case 0xEE:
                    return "Idle Adjust System";

                case 0xEF:
                    return "Passenger Counter Unit #2";

                case 0xF0:
                    return "Passenger Counter Unit #3";

                case 0xF1:
                    return "Fuel Tank Monitor";

                case 0xF2:
                    return "Axles, Trailer #4";

                case 0xF3:
                    return "Axles, Trailer #5";

                case 0xF4:
                    return "Diagnostic Systems, Trailer #4";

                case 0xF5:
                    return "Diagnostic Systems, Trailer #5";

                case 0xF6:
                    return "Brakes, Trailer #4";

                case 0xF7:
                    return "Brakes, Trailer #5";

                // 0xF8 to 0xFA reuse names the J1939 table gives other addresses: Forward Road
                // Image Processor is 0xE8 there, Body Controller 0x21 and Steering Column Unit
                // 0x4D. A name alone therefore does not tell which protocol it came from.
                case 0xF8:
                    return "Forward Road Image Processor";

                case 0xF9:
                    return "Body Controller";

                case 0xFA:
                    return "Steering Column Unit";

                default:
                    return string.Format("{0} (MID {1})", "Unknown/Reserved", ecuAddress);
            }
        }

        /// <summary>
        /// Takes a byte, so numbers above 255 cannot reach the uint tables by this path. For
        /// example, J1939 with 0x03 gives "Transmission #1", and J1708 with 0x82 gives
        /// "Transmission".
        /// </summary>
        internal static string GetModuleDescription(Protocol protocol, byte ecuAddress)
        {
            // Both checks compare the exact type of the protocol passed in, with no
            // ConvertProtocol step. J1939_500 is therefore not folded into J1939 here and takes
            // the generic path below.
            if (protocol.ProtocolType == Protocols.J1939)
            {
                return GetJ1939ModuleDescription(ecuAddress);
            }
            // J1708 is the only type routed to the MID table. VirtualJ1708 is not routed there.
            if (protocol.ProtocolType == Protocols.J1708)
            {
                return GetJ1587Address(ecuAddress);
            }

            // Reached for J1939_250, J1939_500, VirtualJ1708 and any other unmatched type, with
            // the address in decimal. For example, J1939_250 with address 0 gives
            // "Unknown/Reserved (Address 0)".
            return string.Format("{0} (Address {1})", "Unknown/Reserved", ecuAddress);
        }
    }
}
