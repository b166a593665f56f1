/*
 * Fragment that shows the job details layout, shifted down by a top padding derived from the input
 * field background drawable.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Express.Droid.Fragments;
using Express.ViewModels.MyJobs;
using MvvmCross.Platforms.Android.Binding;

namespace Express.Droid.Views
{
    [Register("express.droid.views.MyJobDetailsFragment")]
    [Activity(Label = "MyJobDetailsFragment")]
    public class MyJobDetailsFragment : BaseFragment<MyJobDetailsViewModel>
    {
        protected override int FragmentId => Resource.Layout.view_myjobs_details;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The drawable's intrinsic height is in pixels; for a background 40 px high the top
            // padding becomes 38 px.
            var h = this.Resources.GetDrawable(Resource.Drawable.input_field_background).IntrinsicHeight;
            // trick to make everything look nicely aligned
            var padding = h - 2;
            view.SetPadding(0, padding, 0, 0);

            return view;
        }
    }
}
