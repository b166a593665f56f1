namespace Express.ViewModels
{
    /// <summary>
    /// Which flow opened the form.
    /// </summary>
    public enum TellUsMoreInformationType
    {
        CreatePersonalInformation,
        CreateForApplyForJob,
        // the names the sign-up's country screen uses for the two create modes
        Preferences = CreatePersonalInformation,
        Profile = CreateForApplyForJob
    };
}
