/*
 * Read-only IList of IListItem entries for the reference type lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface IReferenceTypeResponse
    {
        IList<IListItem> Items { get; }
    }
}
