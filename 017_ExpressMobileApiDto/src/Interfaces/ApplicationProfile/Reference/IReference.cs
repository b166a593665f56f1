/*
 * Read-only work reference; ReferenceType is an IListItem like those in IReferenceTypeResponse,
 * and the phones and extension are plain strings.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference
{
    public interface IReference
    {
        int Id { get; }
        string Name { get; }
        string Company { get; }
        IListItem ReferenceType { get; }
        string PositionTitle { get; }
        string BusinessPhone { get; }
        string HomePhone { get; }
        string Ext { get; }
    }
}
