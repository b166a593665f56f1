/*
 * Shows one swipeable health-overview page per user from the view model, with a page indicator and
 * a placeholder when there are no users. The fragment keeps one user list that the pager adapter
 * reads directly; when the model raises Ready, updateView refills that list on the UI thread and
 * tells the adapter to rebuild. An optional "hid" extra on the host activity's intent selects the
 * page for that user once, and is removed so later refreshes don't jump again. The inflated view
 * is cached, so OnCreateView only wires controls the first time but asks the model to prepare on
 * every call.
 */
using System;
using System.Collections.Generic;
using galratro.application;
using galratro.domain;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using galratro.droid.Helpers;

namespace galratro.droid
{
	public class HealthOverviewViewPageFragment : Fragment
	{
		/// <summary>
		/// Pages are child fragments keyed by position. The adapter holds the fragment's own list
		/// instance, so it sees each change made by updateView without being handed a new list.
		/// </summary>
		private class HealthOverviewAdapter : FragmentPagerAdapter
		{
			private readonly System.Collections.Generic.IList<User> _users;

			public HealthOverviewAdapter (FragmentManager fm, System.Collections.Generic.IList<User> users) : base(fm)
			{
				_users = users;
			}

			public override int Count {
				get { return _users.Count; }

			}

			/// <summary>
			/// FragmentPagerAdapter may return a fragment that already exists for this position
			/// instead of calling GetItem. Setting Hid again keeps a reused page bound to whichever
			/// user is now at that position after the list changed.
			/// </summary>
			public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
			{
				var user = _users [position];
				var fragment = (HealthOverviewContainerFragment) base.InstantiateItem (container, position);
				fragment.Hid = user.Hid;
				return fragment;
			}


			public override Fragment GetItem (int position)
			{
				var user = _users [position];

				return new HealthOverviewContainerFragment () {
					Hid = user.Hid
				};
			}

			/// <summary>
			/// Returning PositionNone marks every page as gone, so NotifyDataSetChanged makes the
			/// pager rebind all pages instead of keeping ones whose user may have moved.
			/// </summary>
			public override int GetItemPosition(Java.Lang.Object objectValue)
			{
				return PagerAdapter.PositionNone;
			}
		}



		private HealthOverviewViewModel model;

		private ViewPager _viewpage;
		private PageIndicator _pageIndicator;	
		private HealthOverviewAdapter _adapter;
		private View _view;
		private RelativeLayout _rlNoRelated;
		private TextView _txtTitle;
		private IList<User> _users;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			_users = new List<User> ();
			_adapter = new HealthOverviewAdapter (ChildFragmentManager, _users);
			model = new HealthOverviewViewModel (ApplicationCore.instance);
			// Ready may come from a background thread, so the view update is moved onto the UI
			// thread.
			model.Ready += (b, d) => Activity.RunOnUiThread (() => updateView ());
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// A non-null _view means the controls are already wired; re-adding the PageSelected
			// handler on a cached view would make it fire once for each time it was added.
			if (_view == null) {
				_view = inflater.Inflate (Resource.Layout.FragmentHealthOverViewPage, container, false);
				_viewpage = _view.FindViewById<ViewPager> (Resource.Id.viewpager);

				_pageIndicator = _view.FindViewById<PageIndicator> (Resource.Id.pageindicator);
				_rlNoRelated = _view.FindViewById<RelativeLayout> (Resource.Id.rlNoRelated);
				_txtTitle = _view.FindViewById<TextView> (Resource.Id.txtTitle);

				_viewpage.Adapter = _adapter;
				_viewpage.PageSelected += _pageIndicator.PageSelectedHandler;
				_txtTitle.Text = ApplicationCore.instance.lang ("NO_RELATION_USER_PLEASE_GO_MORE_TO_ADD");
				// The indicator is sized from the related users plus one and starts at the first
				// dot; with two related users it shows three dots.
				_pageIndicator.Init (ApplicationCore.instance.RelatedUsers.Count + 1, 0);
			}

			// Runs on every OnCreateView, including when the cached view is reused, so each time
			// the page is shown the data is prepared again and Ready eventually drives updateView.
			model.prepare ();

			return _view;
		}

		public override void OnResume ()
		{
			base.OnResume ();
			GAService.GetInstance ().TrackAppPage (model.PageName);
			FAService.GetInstance().TrackAppPage(this.Activity, model.PageName, this.Class.ToString());
		}
			
		private void updateView ()
		{
			// The list is cleared and refilled in place rather than replaced, because the adapter
			// keeps a reference to this same instance.
			_users.Clear ();
			foreach (var user in model.ViewUserData) {
				_users.Add (user);
			}
			_adapter.NotifyDataSetChanged ();

			var hid = Activity.Intent.GetStringExtra ("hid");
			Activity.Intent.RemoveExtra ("hid");
			// _users is always the List<User> created in OnCreate, so FindIndex runs; it gives -1
			// when the extra is missing or matches no user, and then the pager keeps its current
			// page.
			var position = _users as List<User> == null ? -1 : (_users as List<User>).FindIndex (user => user.Hid == hid);

			if (position >= 0)
			{
				// The jump is deferred 100 ms and animated, so it is posted after the data change
				// above has been queued to the pager.
				_viewpage.PostDelayed(() => _viewpage.SetCurrentItem(position,true), 100);
			}

			_viewpage.Visibility = _users.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
			_rlNoRelated.Visibility = _users.Count != 0 ? ViewStates.Gone : ViewStates.Visible;
			// The indicator is hidden for a current user whose purpose is sports, and whenever
			// there are no pages.
			_pageIndicator.Visibility = (ApplicationCore.instance.CurrentUser != null && ApplicationCore.instance.CurrentUser.purpose == UserPurpose.sports) || _users.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
