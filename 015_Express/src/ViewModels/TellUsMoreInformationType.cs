namespace Express.ViewModels
{
    /// <summary>
    /// Which flow opened the form.
    /// </summary>
    public enum TellUsMoreInformationType
    {
        CreatePersonalInformation,
        CreateForApplyForJob,
        Preferences,
        Profile
    };
}
