/*
 * Whether a profile section is being added or edited.
 */
namespace Express.ViewModels.Profile
{
    public enum ProfileSectionStatus
    {
        Adding,
        Editing,
    }
}
