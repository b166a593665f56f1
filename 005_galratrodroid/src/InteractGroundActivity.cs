/*
 * Lists one user's messages and loads more pages when the user scrolls to the end of the list and
 * the scroll stops. OnCreate picks the owner from the "hid" extra, falling back to the current
 * user's Hid. It then builds the view model, asks it for the first page and binds an adapter over
 * model.Messages. The MessageUpdated event refreshes that adapter, and OnResume and OnPause pair
 * model.initialize with model.release. Tapping a row opens its link only when isFollowed allows
 * it, then marks the message read. The two scroll callbacks share the isLastItem flag.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Android.Support.V7.Widget;
using Uri = System.Uri;
using Android.Content;
using ZXing.Mobile;

namespace galratro.droid
{
	[Android.App.Activity(Label = "InteractGroundActivity")]
	public class InteractGroundActivity : ActivityBase,
		AbsListView.IOnScrollListener
	{
		private ListView lvInteractGround;
		private InteractGroundViewModel model;
		private InteractGroundListAdapter adapter;
		private bool isLastItem;

		private galratro.application.AppCore core;

		protected override void OnResume()
		{
			base.OnResume();
			// OnCreate always runs before OnResume, so model is already set when PageName is read
			// here.
			GAService.GetInstance().TrackAppPage(model.PageName);
			galratro.droid.Helpers.FAService.GetInstance().TrackAppPage(this, model.PageName, this.Class.ToString());
			model.initialize();
		}

		protected override void OnPause()
		{
			base.OnPause();
			model.release();
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.interact_ground_layout);
			core = ApplicationCore.instance;

			initToolbar();

			var hid = this.Intent.GetStringExtra("hid");
			// An extra that is missing or empty falls back to the signed-in user.
			if (string.IsNullOrEmpty(hid)) hid = ApplicationCore.instance.CurrentUser.Hid;

			model = new InteractGroundViewModel(ApplicationCore.instance);
			registViewModel(model);
			// updateview posts to the UI thread, so this handler works whichever thread raises
			// MessageUpdated.
			model.MessageUpdated += (b, d) =>
			{
				updateview();
			};
			// The owner is set before the fetch calls so that the first page requested belongs to
			// hid.
			model.changeOwner(hid);
			model.SetNeedsGetMore();
			model.GetMoreIfNeeded();

			// The adapter is given model.Messages itself, so new items appear once
			// NotifyDataSetChanged runs.
			adapter = new InteractGroundListAdapter(this, model.Messages);
			lvInteractGround = FindViewById<ListView>(Resource.Id.lv_interact_ground);
			lvInteractGround.Adapter = adapter;
			lvInteractGround.SetOnScrollListener(this);

			lvInteractGround.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
			{
				var message = adapter[e.Position];
				if (isFollowed(message.link))
				{
					open(message);
				}
				else
				{
					showMessage(string.Empty, core.lang("CANCEL_FOLLOW"));
				}

			};
		}

		private void open(HealthMessage message)
		{
			var linkHelper = new AndroidLinkHelper(this);
			linkHelper.open(message.link, new AppResultHandler
				{
					Success = delegate(object obj)
					{
						// Only unread messages make a server call. On success the local flag is
						// flipped and the list redrawn, and a failure shows its message.
						if (!message.read)
						{
							model.setMessageRead(message.id, new AppResultHandler
								{
									Success = delegate(object d)
									{
										message.read = true;
										updateview();
									},
									Fail = delegate(Exception ex)
									{
										showErrorMessage(ex.Message);
									}
								});
						}
					}
				});
		}

		private bool isFollowed(string link)
		{
			if (string.IsNullOrEmpty(link))
				return true;

			Uri uriResult;
			if (!Uri.TryCreate(link, UriKind.Absolute, out uriResult))
				return true;

			if (uriResult.Authority != "diary")
				return true;

			var queries = AppCore.parseQueryPart(uriResult.Query);
			if (!queries.Keys.Contains("hid"))
				return false;

			// The two user objects are compared with ==.
			if (core.userWithHID(queries["hid"]) == core.CurrentUser)
				return true;
			if (!core.hasRelatedUser(queries["hid"]))
				return false;

			return true;
		}

		private void updateview()
		{
			RunOnUiThread(() =>
				{
					adapter.NotifyDataSetChanged();
				});
		}

		private void initToolbar()
		{
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			var title = toolbar.FindViewById<TextView>(Resource.Id.tv_toolbar_title);
			title.Text = ApplicationCore.instance.lang("INTERACT_GROUND");
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
		}

		public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Android.Resource.Id.Home:
					Finish();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		#region IOnScrollListener implementation

		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			// Example: firstVisibleItem 10, visibleItemCount 5 and totalItemCount 15 make the last
			// row visible. An empty list never sets the flag.
			if (firstVisibleItem + visibleItemCount == totalItemCount && totalItemCount > 0)
				isLastItem = true;
		}


		public void OnScrollStateChanged(AbsListView view, [Android.Runtime.GeneratedEnum] ScrollState scrollState)
		{
			// The load waits until scrolling has stopped at the bottom. Clearing the flag means
			// the next load needs another scroll to the end.
			if (isLastItem == true && scrollState == ScrollState.Idle)
			{
				model.GetMoreIfNeeded();
				isLastItem = false;
			}
		}
		#endregion
	}
}
