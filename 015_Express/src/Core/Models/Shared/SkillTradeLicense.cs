/*
 * Empty subclass of ListItem that gives skill trade licenses their own type and adds no members.
 */
using Express.MobileApi.Dto.Parameters.Shared;

namespace Express.Core.Models.Shared
{
    public class SkillTradeLicense : ListItem
    {
    }
}
