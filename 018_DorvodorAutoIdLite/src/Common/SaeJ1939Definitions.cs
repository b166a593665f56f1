/*
 * Groups SAE J1939 constants as nested enums: acknowledgment and DTC-clear codes, message byte
 * offsets, function and industry-group numbers, source addresses for global, on-highway and
 * generator-set use, and manufacturer IDs. Only the offset and source-address enums are public;
 * the rest are private and visible only inside SaeJ1939Definitions. The address enums declared as
 * byte compare directly with received address bytes.
 */
namespace Dorvodor.AutoId.Lite.Common
{
    public class SaeJ1939Definitions
    {
        /// <summary>
        /// Values 0 to 3 come from declaration order, so reordering the members changes them;
        /// NegativeAcknowledgment = 1 is the value the J1939 class compares against the
        /// acknowledgment control byte.
        /// </summary>
        private enum J1939AcknowledgementControlValues
        {
            PositiveAcknowledgment, 
            NegativeAcknowledgment, 
            AccessDeniedAcknowledgment, 
            CannotRespondAcknowledgment
        };

        /// <summary>
        /// Starts at 1, so the default value 0 has no name.
        /// </summary>
        private enum J1939NackIndicatorForDtcClear
        {
            AccessDenied = 1,
            DtcUnknownDoesNotExist = 2,
            DtcNoLongerPreviouslyActive = 3,
            DtcNoLongerActive = 4
        };

        /// <summary>
        /// Offsets 0 to 6 for a layout with the PGN low byte first, then priority, source,
        /// destination and data from 6. The J1939 class reads ReadMessage buffers with its own
        /// offsets (PGN at 4, source at 8, data at 10), so these values do not apply to those
        /// buffers.
        /// </summary>
        public enum J1939MessageIndexes
        {
            PgnLowByteIndex        = 0,
            PgnMidByteIndex        = 1,
            PgnHighByteIndex       = 2,
            PriorityIndex          = 3,
            SourceAddressIndex     = 4,
            DestinationAddressIndex= 5,
            DataStartIndex = 6
        }

        /// <summary>
        /// Explicit values with gaps, for example nothing at 1, 2, 4 or 25; casting such a number
        /// gives an unnamed value whose ToString is just the digits.
        /// </summary>
        private enum J1939FunctionIds 
        {
            Engine_FunctionId                             = 0,
            Transmission_FunctionId                       = 3,
            Shift_Console_FunctionId                      = 5,
            Power_Take_Off_FunctionId                     = 6,
            Axle_Steering_FunctionId                      = 7,
            Axle_Driving_FunctionId                       = 8,
            BrakesSystemController_FunctionId             = 9,
            Brakes_Steer_Axles                            = 10,
            Brakes_Drive_Axles                            = 11,
            EngineRetarder_FunctionId                     = 12,
            Retarder_Driveline_FunctionId                 = 13,
            Cruise_Control_FunctionId                     = 14,
            Fuel_System_FunctionId                        = 15,
            Steering_Control_FunctionId                   = 16,
            Suspension_Steer_Axle_FunctionId              = 17,
            Suspension_Drive_Axle_FunctionId              = 18,
            InstrumentCluster_FunctionId                  = 19,
            Trip_Recorder_FunctionId                      = 20,
            Passenger_Operator_Climate_Control_FunctionId = 21,
            Aerodynamic_Control_FunctionId                = 22,
            Vehicle_Navigation_FunctionId                 = 23,
            Vehicle_Security_FunctionId                   = 24,
            BodyController_FunctionId                     = 26,
            HeadwayController_FunctionId                  = 32,
            CabController_FunctionId                      = 37,
            TirePressureControl_FunctionId                = 38,
            ExhaustEmissionControl_FunctionId             = 44,
            VehicleDynamicStabilityController_FunctionId  = 45,
            ChassisController_FunctionId                  = 52,
            CommUnitCellular_FunctionId                   = 54,
            File_Server_Printer_FunctionId                = 61
        }

        /// <summary>
        /// Covers every value from 0 through 7, including the two reserved ones, so any 3-bit value
        /// maps to a name.
        /// </summary>
        private enum IndustryGroups
        {
            J1939_Global_Industry_Group                          = 0,
            J1939_On_Highway_Industry_Group                      = 1,
            J1939_Agricultural_Forestry_Equipment_Industry_Group = 2,
            J1939_Construction_Equipment_Industry_Group          = 3,
            J1939_Marine_Industry_Group                          = 4,
            J1939_Industrial_Process_Control_Stationary_Gen_Sets_Industry_Group = 5,
            J1939_Reserved_6_Industry_Group                      = 6,
            J1939_Reserved_7_Industry_Group                      = 7
        }

        /// <summary>
        /// Byte-backed like J1939GlobalSourceAddresses; 0xBA, 0xC2 and 0xCA also appear in the
        /// J1939 class's validAddresses list.
        /// </summary>
        public enum J1939OnHighwaySourceAddresses : byte
        {
            Trailer3Brakes_SourceAddress = 186,//BA

            Trailer2Brakes_SourceAddress = 194,//C2

            Trailer1Lighting_SourceAddress = 201,//C9
            Trailer1Brakes_SourceAddress = 202,//CA

            DoorController1_SourceAddress = 236,//EC
            DoorController2_SourceAddress = 237,//ED

            ElectricPropulsionControl1_SourceAddress = 239//EF
        }

        /// <summary>
        /// When using this in IF statements, use the value rather than the property since the values are already bytes
        /// </summary>
        public enum J1939GlobalSourceAddresses : byte
        {
            /// <summary>
            /// Engine1 = 0 matches J1939.EngineAddress; several values here, such as 0x0B to 0x0E
            /// and 0x3D, are in the validAddresses list too.
            /// </summary>
            Engine1_SourceAddress = 0,
            Engine2_SourceAddress = 0x01,

            Turbocharger_SourceAddress = 0x02,
            Transmission1_SourceAddress = 0x03,

            Transmission2_SourceAddress = 0x04,
            BrakesSystemController_SourceAddress = 0x0B,
            BrakesSteer_SourceAddress = 0x0C,
            BrakesDriveAxle1_SourceAddress = 0x0D,
            BrakesDriveAxle2_SourceAddress = 0x0E,
            RetarderEngine_SourceAddress = 0x0F,
            FuelSystem_SourceAddress = 0x12,

            InstrumentCluster1_SourceAddress = 0x17,
            TripRecorder_SourceAddress = 0x18,
            PassengerOperatorClimateControl_SourceAddress = 0x19,
            VehicleNavigation_SourceAddress = 0x1C,
            BodyController_SourceAddress = 0x21,
            OffVehicleGateway_SourceAddress = 0x25,
            CabDisplay1_SourceAddress = 0x28,
            RetarderExhaustEngine1_SourceAddress = 0x29,

            HeadwayController_SourceAddress = 0x2A,
            CabControllerPrimary_SourceAddress = 0x31,
            TirePressureController_SourceAddress = 0x33,
            PassengerOperatorClimateControl2_SourceAddress = 0x3A,
            ExhaustEmissionController_SourceAddress = 0x3D,
            VehicleDynamicStabilityController_SourceAddress = 0x3E,
            AuxiliaryHeater2_SourceAddress = 0x45,

            ChassisController1_SourceAddress = 0x47,
            CommunicationsUnitCellular_SourceAddress = 0x4A,

            Aftertreatment1SystemIntake_SourceAddress = 0x51,
            Aftertreatment1SystemOutlet_SourceAddress = 0x52,
            CabDisplay2_SourceAddress = 0x54,
            DieselParticulateFilterController_SourceAddress = 0x55,
            Aftertreatment2SystemIntake_SourceAddress = 0x56,
            Aftertreatment2SystemOutlet_SourceAddress = 0x57,
            /// <summary>
            /// 0x7F (127) is the address the J1939 class renames to a camera when the engine is
            /// DDEC6.
            /// </summary>
            LastReservedGlobal_SourceAddress = 0x7F,

            FileServerPrinter_SourceAddress = 0xF8, // 248
            /// <summary>
            /// 0xF9 is the requester address the J1939 class writes into every request it builds.
            /// </summary>
            OffBoardDiagnosticServiceTool1_SourceAddress = 0xF9,
            OffBoardDiagnosticServiceTool2_SourceAddress = 0xFA,
            NullAddress_SourceAddress = 0xFE, // 254
            /// <summary>
            /// 0xFF equals J1939.GlobalAddress, the destination of global requests and the value
            /// that makes its reply filters accept any sender.
            /// </summary>
            GlobalRequest_SourceAddress = 0xFF
        }

        /// <summary>
        /// For each of request, positive and negative acknowledgment, the active-code value is the
        /// previously-active value plus 16: 1 to 17, 2 to 18, 3 to 19.
        /// </summary>
        private enum J1939IndividualDtcClearControlByte
        {
            RequestClearResetPreviouslyActiveDtc = 1,

            PositiveAcknowledgeClearResetPreviouslyActiveDtc = 2,

            NegativeAcknowledgeClearResetPreviouslyActiveDtc = 3,

            RequestClearResetActiveDtc = 17,

            PositiveAcknowledgeClearResetActiveDtc = 18,

            NegativeAcknowledgeClearResetActiveDtc = 19,
        };

        /// <summary>
        /// 312 and 324 exceed the byte range, so this enum keeps the default int type; the values
        /// are sparse, with gaps between members.
        /// </summary>
        private enum J1939ManufacturerIds
        {

            Caterpillar_ManufacturerId = 8,

            DetroitDiesel_ManufacturerId = 14,

            MackTrucks_ManufacturerId = 37,

            Mpsi_ManufacturerId = 38,

            NavistarEngine_ManufacturerId = 42,

            NavistarVehicle_ManufacturerId = 43,

            MeritorWabco_ManufacturerId = 54,

            VolvoTrucksNA_ManufacturerId = 60,

            VolvoTruckCorp_ManufacturerId = 61,

            Wabco_ManufacturerId = 62,

            AbVolvoPenta_ManufacturerId = 174,

            Lectronix_ManufacturerId = 312,

            SnaponDiagnostics_ManufacturerId = 324
        }        

        /// <summary>
        /// Only EngineMonitor1 is explicit; the rest count up by one, so EngineMonitor7 is 247. It
        /// is not byte-backed, so comparing with an address byte needs a cast.
        /// </summary>
        public enum J1939GenSetsSourceAddresses
        {
            EngineMonitor1 = 241,
            EngineMonitor2,
            EngineMonitor3,
            EngineMonitor4,
            EngineMonitor5,
            EngineMonitor6,
            EngineMonitor7
        }
    }
}
