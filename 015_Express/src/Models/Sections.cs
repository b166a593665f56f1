/*
 * Per-section boolean flags for the application profile (agreement, availability, education,
 * employment history, references, skills, profile), plus a decimal Progress and whether a welcome
 * video is available.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;

namespace Express.Models
{
    public class Sections : ISections
    {
        public bool Agreement { get; set; }
        public bool Availibility { get; set; }
        public bool EducationTraining { get; set; }
        public bool EmploymentHistory { get; set; }
        public decimal Progress { get; set; }
        public bool References { get; set; }
        public bool Skills { get; set; }
        public bool WelcomeVideoAvailable { get; set; }
        public bool Profile { get; set; }
    }
}
