/*
 * Skill entry with plain integer level and years of experience, and no range checks.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;

namespace Express.Core.Models.Profile
{
    public class Skill : ISkill
    {
        public string Description { get; set; }

        public int Level { get; set; }

        public int Pid { get; set; }

        public int YearsOfExperience { get; set; }
    }
}
