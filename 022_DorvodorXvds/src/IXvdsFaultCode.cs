/*
 * Describes a fault code as its module reports it. It carries numeric keys (GroupId, FaultId,
 * Key), the raw FaultData bytes, decoded fields held as FaultCodeAttribute values and access
 * levels. Calls that return a bool load further detail or clear the fault.
 */
namespace Dorvodor.Xvds
{
    /// <summary>
    /// A fault code reported by an xVDS module, with its attributes.
    /// </summary>
    public interface IXvdsFaultCode
    {
        FaultCodeAttribute Occurrences { get; }

        string Description { get; }

        byte[] FaultData { get; }

        long FaultId { get; }

        FaultCodeAttribute Fmi { get; }

        FaultCodeAttribute FmiDescription { get; }

        int GroupId { get; }

        bool ShowAssociatedParameter { get; }

        FaultCodeAttribute Id { get; }

        FaultCodeAttribute IdType { get; }

        bool IsActive { get; }

        bool IsDefined { get; }

        bool IsPid { get; }

        int Key { get; }

        IXvdsModule Module { get; }

        FaultCodeAttribute Status { get; }

        int ReadAccessLevel { get; }

        int WriteAccessLevel { get; }

        string ReferenceUrl { get; }

        FaultCodeAttribute ReportingEcuProtocol { get; }

        FaultCodeAttribute ReportingEcuSourceAddress { get; }

        FaultCodeAttribute Spn { get; }

        /// <summary>
        /// Each of these calls reports success as a bool, which keeps the engine's status code out
        /// of view.
        /// </summary>
        bool Clear();

        bool UpdateAttributes();

        bool GetAssociatedDatapoints();

        bool GetIndexInformation();

        bool GetBasicInformation();

        bool UpdateAttributesUndefined();
    }
}
