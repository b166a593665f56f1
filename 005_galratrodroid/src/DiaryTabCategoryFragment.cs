/*
 * Shows one user's diary entries of one kind in a RecyclerView, grouped by month. OnCreate builds
 * the adapter over a shared list, creates a DiaryTabViewModel, subscribes to its DiaryListUpdated
 * event and asks for the first page. OnCreateView wires up the list and gives a
 * RecyclerScrollListener the model, so scrolling can page further. Each model update, and each
 * resume, rebuilds the shared list on the UI thread from model.DiaryList. OnDestroy unsubscribes
 * and disposes the model, and after that any pending redraw does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// The diary entries of Owner of one kind (HealthDiaryType: diet, activity, medicine or check),
	/// newest first, loaded page by page as the list reaches its end. Owner and HealthDiaryType
	/// must be set before OnCreate.
	/// </summary>
	public class DiaryTabCategoryFragment : Android.Support.V4.App.Fragment
	{
		private AppCore core;
		/// <summary>
		/// The adapter holds this same list instance, so it is cleared and refilled in place.
		/// Assigning a new list would leave the adapter showing stale rows.
		/// </summary>
		private IList<DiaryListItem> source;
		private DiaryItemListRecyclerViewAdapter adapter;
		private DiaryTabViewModel model;

		private View view;
		private TextView txtDiaryListEmpty;
		private RecyclerView lvDiary;

		public User Owner { get; set; }
		public string HealthDiaryType { get; set; }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			source = new List<DiaryListItem>();
			adapter = new DiaryItemListRecyclerViewAdapter(Activity, Resource.Layout.Item_Diary_List2, source, HealthDiaryType);
			adapter.itemClick += OnItemClick;

			model = new DiaryTabViewModel(core, Owner, HealthDiaryType);
			model.DiaryListUpdated += onDiaryListUpdated;
			model.more();
		}

		void OnItemClick(object sender, int position)
		{
			// Rows whose Diary is null do nothing when tapped. Only rows that carry an entry open
			// the detail screen, passing the entry's diary_id and hid.
			var diary = source[position].Diary;
			if (diary == null)
				return;
			var intent = new Intent(Activity, typeof(DiaryDetailViewActivity));
			intent.PutExtra("diaryId", diary.diary_id);
			intent.PutExtra("hid", diary.hid);
			StartActivity(intent);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.diarytabentire_fragment, container, false);
			txtDiaryListEmpty = view.FindViewById<TextView>(Resource.Id.txtDiaryListEmpty);
			lvDiary = view.FindViewById<RecyclerView>(Resource.Id.lvDiary);
			txtDiaryListEmpty.Text = core.lang("NO_DIARY_DATA_SO_FAR");

			var lm = new LinearLayoutManager(Activity);
			lm.Orientation = LinearLayoutManager.Vertical;
			lvDiary.SetLayoutManager(lm);
			lvDiary.SetAdapter(adapter);
			// The listener gets the model itself, so paging requests go straight to the model and
			// the results come back through DiaryListUpdated.
			lvDiary.AddOnScrollListener(new RecyclerScrollListener(model));
			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			// updateView redraws at once from the model's current list. Any later DiaryListUpdated
			// redraws again.
			model.reload();
			updateView();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (model != null)
			{
				model.DiaryListUpdated -= onDiaryListUpdated;
				model.Dispose();
				model = null;
			}
			Owner = null;
		}

		void onDiaryListUpdated(object sender, EventArgs e)
		{
			updateView();
		}

		void updateView()
		{
			// The redraw is posted to the UI thread because it touches views and the adapter.
			// Activity is null once the fragment is detached, and then nothing is posted. The
			// inner check skips the work after OnDestroy has cleared the model, or before
			// OnCreateView has built the view.
			Activity?.RunOnUiThread(() =>
			{
				if (model == null || view == null)
					return;
				source.Clear();
				// A null DiaryList is treated as an empty list, which leaves source empty and
				// shows the empty message.
				DiaryJournalFragment.AddByMonth(source, model.DiaryList ?? new List<HealthDiary>(), core);
				adapter.NotifyDataSetChanged();
				txtDiaryListEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			});
		}
	}
}
