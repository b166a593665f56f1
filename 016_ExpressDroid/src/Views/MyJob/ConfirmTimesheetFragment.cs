/*
 * Shows the timesheet confirmation as a non-fullscreen modal whose dialog layout animates itself:
 * it slides in when the view is created and starts a slide-out when the view is destroyed. The
 * fragment declares NoSlide as its own transition and is raised in Z so that it draws over the
 * content beneath it.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.View;
using Express.Droid.Fragments;
using Express.Droid.Fragments.Interfaces;
using Express.Droid.Presenters;
using Express.ViewModels.MyJobs;

namespace Express.Droid.Views.MyJob
{
    [Register("express.droid.views.ConfirmTimesheetFragment")]
    [ExpressTabBarMvxModal(presentFullscreen: false)]
    internal class ConfirmTimesheetFragment : BaseFragment<ConfirmTimesheetViewModel>, IAnimatedFragment
    {
        RelativeLayout _dialogLayout;

        protected override int FragmentId => Resource.Layout.fragment_confirm_timesheet;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _dialogLayout = view.FindViewById<RelativeLayout>(Resource.Id.dialogLayout);

            // FindViewById returns null when the layout has no dialogLayout view, and then no
            // animation runs.
            if (_dialogLayout != null)
            {
                var slideInLeft = AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_in_opaque);
                _dialogLayout.StartAnimation(slideInLeft);
            }

            return view;
        }

        public override void OnDestroyView()
        {
            if (_dialogLayout != null)
            {
                // Started just before base.OnDestroyView tears the view down.
                var slideOutRight = AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_out_opaque);
                _dialogLayout.StartAnimation(slideOutRight);
            }

            base.OnDestroyView();
        }

        public FragmentAnimation Animation => FragmentAnimation.NoSlide;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A Z translation of 100 draws this view above siblings with a lower elevation.
            ViewCompat.SetTranslationZ(View, 100);
        }
    }
}
