/*
 * Read-only skill entry: description, integer level and years of experience.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill
{
    public interface ISkill
    {
        string Description { get; }
        int Level { get; }
        int YearsOfExperience { get; }
    }
}
