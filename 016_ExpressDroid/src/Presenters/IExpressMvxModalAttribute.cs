namespace Express.Droid.Presenters
{
    /// <summary>
    /// Marks the presentation attributes that show a screen in an activity's modal container.
    /// </summary>
    public interface IExpressMvxModalAttribute
    {
        bool ForceReplacement { get; set; }

        /// <summary>
        /// False pushes the screen on the selected tab's stack instead of the modal container.
        /// </summary>
        bool IsModal { get; }

        bool PresentFullscreen { get; }

        /// <summary>
        /// True keeps the tab bar visible while the screen is shown.
        /// </summary>
        bool ShowWhenShowingBottomNavigation { get; }
    }
}
