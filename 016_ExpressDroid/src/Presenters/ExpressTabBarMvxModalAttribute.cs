/*
 * Marks a fragment to be shown in the tab bar's modal container under TabBarViewModel, with back
 * stack entries enabled. The four flags reach the presenter through IExpressMvxModalAttribute. The
 * defaults are modal, fullscreen, no forced replacement and ShowWhenShowingBottomNavigation off.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Express.ViewModels;

namespace Express.Droid.Presenters
{
    public class ExpressTabBarMvxModalAttribute : MvxFragmentPresentationAttribute, IExpressMvxModalAttribute
    {
        public bool ForceReplacement { get; set; }

        public bool IsModal { get; }

        public bool PresentFullscreen { get; }

        public bool ShowWhenShowingBottomNavigation { get; }

        public ExpressTabBarMvxModalAttribute(bool forceReplacement = false, bool isModal = true, bool presentFullscreen = true, bool showWhenShowingBottomNavigation = false) : base(typeof(TabBarViewModel), Resource.Id.tab_bar_modal_container, true)
        {
            ForceReplacement = forceReplacement;
            IsModal = isModal;
            PresentFullscreen = presentFullscreen;
            ShowWhenShowingBottomNavigation = showWhenShowingBottomNavigation;
        }
    }
}
