/*
 * Carries a skill description together with an integer level and integer years of experience.
 */
namespace Express.Services.Persistence.Impl.Models.Profile
{
    public interface ICreateSkillParams
    {
        string Description { get; set; }

        int Level { get; set; }

        int YearsOfExperience { get; set; }
    }
}
