/*
 * Marks a fragment to be shown in FrameModalContainer under TourGetStartedViewModel and added to
 * the back stack. Its flags and defaults match the tab bar modal attribute and reach the presenter
 * through IExpressMvxModalAttribute. Only ForceReplacement can change after construction.
 */
using Express.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Express.Droid.Presenters
{
    public class ExpressTourGetStartedMvxModalAttribute : MvxFragmentPresentationAttribute, IExpressMvxModalAttribute
    {
        public bool ForceReplacement { get; set; }

        public bool IsModal { get; }

        public bool PresentFullscreen { get; }

        public bool ShowWhenShowingBottomNavigation { get; }

        public ExpressTourGetStartedMvxModalAttribute(bool forceReplacement = false, bool isModal = true, bool presentFullscreen = true, bool showWhenShowingBottomNavigation = false) : base(typeof(TourGetStartedViewModel), Resource.Id.FrameModalContainer, true)
        {
            ForceReplacement = forceReplacement;
            IsModal = isModal;
            PresentFullscreen = presentFullscreen;
            ShowWhenShowingBottomNavigation = showWhenShowingBottomNavigation;
        }
    }
}
