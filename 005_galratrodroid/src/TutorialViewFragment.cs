/*
 * Displays one tutorial image in the layout's ImageView, using the drawable resource id from the
 * "image" argument set by TutorialContainerFragment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
	public class TutorialViewFragment : Fragment
	{
	    public override void OnCreate (Bundle savedInstanceState)
		{
	        base.OnCreate(savedInstanceState);
	    }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View containerView = inflater.Inflate (Resource.Layout.TutorialViewFragment, container, false);

            // Arguments must be set, and a missing "image" key reads as 0.
            containerView.FindViewById<ImageView>(Resource.Id.tutorialViewFragmentImage).SetImageResource(Arguments.GetInt("image"));

            return containerView;
	    }
	}
}
