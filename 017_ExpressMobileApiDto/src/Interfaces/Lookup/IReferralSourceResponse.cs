/*
 * Read-only IList of IListItem entries for the referral source lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface IReferralSourceResponse
    {
        IList<IListItem> Items { get; }
    }
}
