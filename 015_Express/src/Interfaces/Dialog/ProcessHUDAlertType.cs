namespace Express.Interfaces.Dialog
{
    /// <summary>
    /// Issues the HUD warns the user about with a banner.
    /// </summary>
    public enum ProcessHUDAlertType
    {
        Location,
        Notification
    }
}
