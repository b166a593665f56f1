/*
 * Settable per-section flags for the application profile, with a decimal Progress value and a
 * welcome-video flag alongside them.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile
{
    public interface ISections
    {
        bool Skills { get; set; }
        bool EmploymentHistory { get; set; }
        bool EducationTraining { get; set; }
        bool References { get; set; }
        bool Availibility { get; set; }
        bool Agreement { get; set; }
        decimal Progress { get; set; }
        bool WelcomeVideoAvailable { get; set; }
        bool Profile { get; set; }
    }
}
