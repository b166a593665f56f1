/*
 * Declares the shared enums, the adapter value type and the delegate types the model layer passes
 * around. Apart from DiagnosticAdapter's constructor and properties, nothing here runs code. Enums
 * with explicit numbers keep those numbers however their members are reordered. The other enums
 * take their values from position, so each one's first member is its default value.
 */
using Dorvodor.Xvds;


namespace Torlalor.Mobile.Model
{
    /// <summary>
    /// Unknown is the last member, so a default or zero-valued DiagnosticAdapterModel is
    /// DorvodorBlueLink, not Unknown.
    /// </summary>
    public enum DiagnosticAdapterModel
    {
        DorvodorBlueLink,
        DorvodorBlueLinkMini,
        DorvodorUsbLink2,
        TorlalorInlineMini,
        TorlalorInlineMini16Pin,
        TorlalorInline7,
        // The models the adapter list has pictures for
        Lite,
        LitePlus,
        Advanced,
        Navigator,
        Unknown
    }

    /// <summary>
    /// Pairs a description with an adapter model. Both are set only through the constructor, which
    /// stores them without checks.
    /// </summary>
    public class DiagnosticAdapter
    {
        public DiagnosticAdapter(string description, DiagnosticAdapterModel model)
        {
            Description = description;
            Model = model;
        }

        public string Description { get; private set; }
        public DiagnosticAdapterModel Model { get; private set; }
    }

    public enum ApplicationExpiryState
    {
        Valid,
        AboutToExpire,
        Expired
    }


    public delegate void ConnectVehicleEventHandler(object sender, ConnectVehicleEventArgs e);

    public enum ConnectVehicleState
    {
        None,
        RegisteringModules,
        Success,
        Failure
    }

    public enum ConnectionType
    {
        Connected,
        Connecting,
        Disconnected,
        Disconnecting
    }

    public enum DiagnosticTestType
    {
        Unknown,
        CylinderCutout,
        FanOverride,
        DoserPump
    }

    /// <summary>
    /// Members carry explicit numbers from 200 upward, with 219 and 220 unassigned, so renaming or
    /// reordering a member leaves its numeric value intact.
    /// </summary>
    internal enum GxTestCommand
    {
        MessageDraw = 200,
        StartTest = 201,
        EndTest = 202,
        SendMessageError = 203,
        QuitTestButtonClicked = 204,
        EndTestResponse = 205,
        UpdateSuccess = 206,
        StartTestButtonClicked = 207,
        SetLabel = 208,
        SetBackColor = 209,
        ShowExitMessage = 210,
        SaveResult = 211,
        AbortTest = 212,
        ShowCautionDialog = 213,
        ProgrammingComplete = 214,
        StopTest = 215,
        MessageDrawNoUiResponse = 216,
        UpdateFailure = 217,
        SetPicVdsid = 218,
        LoadPlugin = 221,
        UnloadPlugin = 222
    }

    internal enum GxTestId
    {
        CylinderCutout = 950,
        VariableArgument = 15
    }

    /// <summary>
    /// Returns Task&lt;bool&gt; so a subscriber can be awaited. With several subscribers, a direct
    /// invocation returns only the last handler's task.
    /// </summary>
    public delegate System.Threading.Tasks.Task<bool> ProceedWithFailedModulesEventHandler(object sender, System.Collections.Generic.IList<IXvdsModule> modules);

    public enum TriggerType
    {
        None,
        Minimum,
        Maximum,
        Equal,
        NotEqual,
        InRange,
        // The kinds of test-record preconditions the preconditions screen names
        EngineHoursDeltaFromLastTestRecord,
        TimeSinceLastTestRecord,
        DistanceSinceLastTestRecord,
        ElapsedTime,
        TotalEngineHours
    }

    public enum VariableArgumentTestStatus
    {
        Unknown,
        Starting,
        Stopping,
        Active,
        Inactive,
        Error,
        Completed
    }
}
