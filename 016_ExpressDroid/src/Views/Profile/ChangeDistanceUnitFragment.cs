/*
 * Distance unit screen in the tab bar that declares a slide-from-right animation through
 * IAnimatedFragment. Once its view is created, the root's translation Z is raised to 100, which
 * Android uses to draw it above sibling views with lower elevation.
 */
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;
using Express.Droid.Fragments.Interfaces;
using AndroidX.Core.View;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.ChangeDistanceUnitFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class ChangeDistanceUnitFragment : BaseFragment<ChangeDistanceUnitViewModel>, IAnimatedFragment
    {
        protected override int FragmentId => Resource.Layout.fragment_change_distance_unit;

        public FragmentAnimation Animation => FragmentAnimation.SlideFromRight;
          
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            ViewCompat.SetTranslationZ(View, 100f);
        }
    }
}
