/*
 * Pairs a settable profile section status with one shared static request code string.
 */
namespace Express.ViewModels.Profile
{
    public class AddAvailabilityParameter
    {
        public static readonly string RequestCode = "AddAvailabilityRequestCode";

        public ProfileSectionStatus ProfileSectionStatus { get; set; }
    }
}
