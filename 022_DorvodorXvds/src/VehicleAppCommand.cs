/*
 * Named command codes, stored as short, that callers pass to the RunVehicleAppCommand overloads of
 * IXvdsModule. They fall in two numeric blocks: consecutive values from 1001, and explicit values
 * from 3000.
 */
namespace Dorvodor.Xvds
{
    /// <summary>
    /// Enumeration representing VehicleApp commands.
    /// </summary>
    public enum VehicleAppCommand : short
    {
        /// <summary>
        /// Only this entry has an explicit value, so each later entry is one more than the one
        /// before it. GetEcuType ends up as 1042. Inserting or reordering entries here shifts every
        /// value that follows.
        /// </summary>
        StartCalibration = 1001,
        EndCalibration,
        ProgramCalibrationsAsync,
        CanClearAllFaults,
        DoesAppNeedGuiSupport,
        GetEventGroups,
        GetExtendedInfoGroups,
        RegistrationIsComplete,
        DisplayExtendedInfo,
        EnterFaultCodeView,
        LeaveFaultCodeView,
        GetConnectionInfo,
        DisplayExtendedInfoPC,
        DisplayTests,
        DisplayCalibrations,
        UpdateTripData,
        GetUndefinedFaultData,
        GetCalibrationStatus,
        GetSpecificData,
        GetGenericData,
        IsSavingCalibrationsSupported,
        GetCalibrationFilesPath,
        SaveCalibrations,
        PreviewCalibrationsFile,
        RestoreCalibrations,
        PromptForCalibrationPasswords,
        LoadCalibrations,
        DisplayEmptyCalibrationCategories,
        EnterParametersView,
        LeaveParametersView,
        EnterCalibrationsView,
        LeaveCalibrationsView,
        EnterTestsView,
        LeaveTestsView,
        PopulateCalibrations,
        GetFreezeFrameCategoryId,
        ProgramCalibrations,
        GenerateVehicleHealthReport,
        CanResetTripData,
        ResetTripData,
        GetFreezeFrameCategoryIdByIndex,
        GetEcuType,
        


        /// <summary>
        /// This block sets its values explicitly, starting at 3000. A new implicit entry added
        /// after GetEcuType would take 1043 and would not clash with these values.
        /// </summary>
        GetVin = 3000,
        GetControllerUpgradeStatus = 3001,
        ControllerUpgrade = 3002,
        RunProcedureByVdsid = 3003,
        GetFaultClearingCapabilities = 3004,
        EnableHighResolutionData = 3005,
        DisableHighResolutionData = 3006,
        UpdatePublicDatapointCategories = 3007,
        RunAppQuery = 3008,
    }
}
