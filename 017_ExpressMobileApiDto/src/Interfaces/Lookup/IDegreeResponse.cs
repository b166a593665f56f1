/*
 * Read-only IList of IListItem entries for the degree lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface IDegreeResponse
    {
        IList<IListItem> Items { get; }
    }
}
