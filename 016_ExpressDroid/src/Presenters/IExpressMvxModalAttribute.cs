namespace Express.Droid.Presenters
{
    /// <summary>
    /// Marks the presentation attributes that show a screen in an activity's modal container.
    /// </summary>
    public interface IExpressMvxModalAttribute
    {
        bool ForceReplacement { get; set; }

        /// <summary>
        /// As the screens' attributes give it; the presenter does not read it (a screen with a container id is shown
        /// in the modal container).
        /// </summary>
        bool IsModal { get; }

        bool PresentFullscreen { get; }

        /// <summary>
        /// True keeps the tab bar visible while the screen is shown.
        /// </summary>
        bool ShowWhenShowingBottomNavigation { get; }
    }
}
