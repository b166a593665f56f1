/*
 * Response carrying only the settable Id of a skill.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill
{
    public interface ISkillResponse
    {
        int Id { get; set; }
    }
}
