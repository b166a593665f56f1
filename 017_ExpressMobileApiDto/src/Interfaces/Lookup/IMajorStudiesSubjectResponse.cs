/*
 * Read-only IList of IListItem entries for the major studies subject lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface IMajorStudiesSubjectResponse
    {
        IList<IListItem> Items { get; }
    }
}
