/*
 * Read-only IList of IListItem entries for the skill, trade and license lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface ISkillTradeLicenseResponse
    {
        IList<IListItem> Items { get; }
    }
}
