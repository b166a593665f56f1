/*
 * TutorialDialog shows a swipeable series of images. Its adapter makes one
 * TutorialContainerFragment for each image resource id. Each of those nests a TutorialViewFragment
 * that displays the image. The id passes down through "image" bundle arguments at both levels. The
 * page indicator follows the ViewPager's PageSelected event. lstImage must be set before the
 * dialog's view is created, or be restorable from saved state.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace galratro.droid
{
    public class TutorialContainerFragment : Fragment
	{
        public TutorialContainerFragment () {
        }

        public override void OnActivityCreated (Bundle savedInstanceState)
        {
            base.OnActivityCreated (savedInstanceState);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This layout only hosts the child, and the image view itself is added by the
            // transaction below.
            View containerView = inflater.Inflate(Resource.Layout.TutorialRootView, container, false);
            TutorialViewFragment contentFragment = new TutorialViewFragment();

            Bundle arguments = new Bundle();
            // Copies the id from this fragment's own arguments, so Arguments must already be set,
            // as TutorialAdapter.GetItem does.
            arguments.PutInt("image", Arguments.GetInt("image"));

            contentFragment.Arguments = arguments;

            // The child manager keeps the nested fragment bound to this fragment's lifecycle
            // inside the pager.
            FragmentTransaction fragmentTransaction = ChildFragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.tutorialViewContainer, contentFragment);
            fragmentTransaction.Commit();
			
            return containerView;
        }
	}

    public class TutorialDialog : DialogFragment
    {
        private class TutorialAdapter : FragmentPagerAdapter {
            private readonly IList<int> _imgResource;
            public TutorialAdapter(FragmentManager fm, IList<int> imgResource) : base(fm) {
                _imgResource = imgResource;
            }


            public override int Count => _imgResource.Count;

            /// <summary>
            /// The position indexes the image list directly. For example, with [a, b, c], position
            /// 1 builds a page showing b.
            /// </summary>
            public override Fragment GetItem(int position) {
                int imgResId = _imgResource[position];

                var tutorialFragment = new TutorialContainerFragment();
                var arguments = new Bundle();
                arguments.PutInt("image", imgResId);
                tutorialFragment.Arguments = arguments;

                return tutorialFragment;
            }

            public override int GetItemPosition(Java.Lang.Object objectValue) {
                // PositionNone makes the ViewPager treat every page as changed when the data set
                // changes, so pages are rebuilt rather than reused.
                return PositionNone;
            }

        }

        private TutorialAdapter _adapter;
        private ViewPager _viewpage;
        private PageIndicator _pageIndicator;

        private Action _callback = null;

        public IList<int> lstImage { get; set; }

        public event EventHandler OnDialogDismiss;

        public TutorialDialog() {
            
        }

        /// <summary>
        /// Only this constructor stores the callback. A dialog recreated by the system goes through
        /// the empty constructor, so the callback is not restored.
        /// </summary>
        public TutorialDialog(Action callback) {
            _callback = callback;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
 	        var view = inflater.Inflate(Resource.Layout.TutorialDialog, null, false);
            
            // After recreation lstImage is null, so the list is read back from what
            // OnSaveInstanceState stored.
            if (lstImage == null && savedInstanceState != null) {
                lstImage = savedInstanceState.GetIntArray("lstImage");
            }
            _adapter = new TutorialAdapter(ChildFragmentManager, lstImage);

            _viewpage = view.FindViewById<ViewPager>(Resource.Id.tutorialViewpage);
            _viewpage.Adapter = _adapter;

            _pageIndicator = view.FindViewById<PageIndicator>(Resource.Id.tutorialPageIndicator);
            _viewpage.PageSelected += _pageIndicator.PageSelectedHandler;

            // The indicator is sized to the image count and starts on the first page.
            _pageIndicator.Init(lstImage.Count, 0);

            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.Window.SetBackgroundDrawableResource(Resource.Color.Transparent);

            var btnOk = view.FindViewById<Button>(Resource.Id.tutorialBtnOk);
            // Raises OnDialogDismiss first, then dismisses the dialog, then runs the callback, in
            // that order.
            btnOk.Click += (sender, e) => {

                OnDialogDismiss?.Invoke(this, null);

                Dismiss();

                _callback?.Invoke();

            };

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
            if (lstImage != null) {
                // Copied into an int array, because a Bundle stores an int array rather than an
                // IList.
                outState.PutIntArray("lstImage", new List<int>(lstImage).ToArray());
            }
        }

    }

}
