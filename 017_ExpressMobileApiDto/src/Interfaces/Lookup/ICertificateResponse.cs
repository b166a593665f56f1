/*
 * Read-only IList of IListItem entries for the certificate lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface ICertificateResponse
    {
        IList<IListItem> Items { get; }
    }
}
