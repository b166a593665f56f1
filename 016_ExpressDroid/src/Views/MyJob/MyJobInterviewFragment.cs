/*
 * Shows interview details in a fragment whose content is pushed down by about the height of the
 * gradient drawable.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.ViewModels.MyJobs;

namespace Express.Droid.Views.MyJob
{
    [Register("express.droid.views.myjob.MyJobInterviewFragment")]
    [Activity(Label = "MyJobInterviewFragment")]
    public class MyJobInterviewFragment : BaseFragment<MyJobInterviewDetailsViewModel>
    {
        View view;
        protected override int FragmentId => Resource.Layout.fragment_my_job_interview;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = base.OnCreateView(inflater, container, savedInstanceState);
            // Example: a gradient with an intrinsic height of 24 px gives a top padding of 22 px,
            // since 2 px are taken off the drawable's height.
            var height = Resources.GetDrawable(Resource.Drawable.gradient, null).IntrinsicHeight - 2;
            view.SetPadding(0, height, 0, 0);

            return view;
        }

        /// <summary>
        /// Has no body, so this fragment does nothing extra when it finishes.
        /// </summary>
        public override void OnFragmentFinished()
        {
        }

    }
}
