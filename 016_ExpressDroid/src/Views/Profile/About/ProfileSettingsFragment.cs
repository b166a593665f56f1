/*
 * Shows the settings toggles inside the tab bar; the fragment enters with a slide from the right
 * and is raised in Z.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using Express.Droid.Fragments;
using Express.Droid.Fragments.Interfaces;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile.About;

namespace Express.Droid.Views.Profile.About
{
    [Register("express.droid.views.ProfileSettingsFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ProfileSettingsFragment : BaseFragment<ProfileSettingsViewModel>, IAnimatedFragment
    {
        protected override int FragmentId => Resource.Layout.fragment_settings_toggle;

        public FragmentAnimation Animation => FragmentAnimation.SlideFromRight;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A Z translation of 100 draws this view above siblings with a lower elevation while
            // it slides in.
            ViewCompat.SetTranslationZ(View, 100);
        }
    }
}
