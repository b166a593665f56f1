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
	/// The diary journal of the home diary tab: the journal of the member and of the followed
	/// family (by the member's purpose), newest first; a tap opens the diary. A member with no
	/// diary yet has its card (DiaryAllContent's empty-diary notice). The diary tutorial shows once.
	/// </summary>
	public class DiaryJournalFragment : Android.Support.V4.App.Fragment
	{
		private AppCore core;
		private DiaryJournalViewModel model;
		private IList<DiaryListItem> source;
		private DiaryItemListRecyclerViewAdapter adapter;
		private View view;
		private TextView txtDiaryListEmpty;
		private LinearLayout llDiaryJournal;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			core = ApplicationCore.instance;
			source = new List<DiaryListItem>();
			adapter = new DiaryItemListRecyclerViewAdapter(Activity, Resource.Layout.Item_Diary_List_Layout_Entire, source, "all");
			adapter.itemClick += OnItemClick;
			model = new DiaryJournalViewModel(core);
			model.Ready += onReady;
		}

		void OnItemClick(object sender, int position)
		{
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
			txtDiaryListEmpty.Text = core.lang("NO_DIARY_DATA_SO_FAR");
			llDiaryJournal = view.FindViewById<LinearLayout>(Resource.Id.llDiaryJournal);
			var lvDiary = view.FindViewById<RecyclerView>(Resource.Id.lvDiary);
			lvDiary.SetLayoutManager(new LinearLayoutManager(Activity));
			lvDiary.SetAdapter(adapter);
			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			model.getHomeDiaries();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			model.Ready -= onReady;
			model.Dispose();
		}

		/// <summary>Adds the diaries, each month's led by its header row (the list adapter reads the row before each entry); the
		/// journal's empty entries for members with no diary yet (no id) are no rows but cards.</summary>
		internal static void AddByMonth(IList<DiaryListItem> source, IEnumerable<HealthDiary> diaries, AppCore core)
		{
			foreach (var diary in diaries.Where(d => !string.IsNullOrEmpty(d.diary_id)))
			{
				var title = string.Format(core.lang("HEALTH_DIARY_DATE_FORMAT"), diary.local_date_time.Year, diary.local_date_time.Month);
				if (source.Count == 0 || source[source.Count - 1].SectionTitle != title)
					source.Add(new DiaryListItem { SectionTitle = title });
				source.Add(new DiaryListItem { SectionTitle = title, Diary = diary });
			}
		}

		void onReady(object sender, EventArgs e)
		{
			Activity?.RunOnUiThread(() =>
			{
				if (view == null)
					return;
				source.Clear();
				AddByMonth(source, model.Diaries, core);
				adapter.NotifyDataSetChanged();
				llDiaryJournal.RemoveAllViews();
				foreach (var diary in model.Diaries.Where(d => string.IsNullOrEmpty(d.diary_id)))
				{
					var card = new DiaryAllContent(Activity);
					card.InitialView(Activity, diary, core.userWithHID(diary.hid));
					llDiaryJournal.AddView(card);
				}
				txtDiaryListEmpty.Visibility = source.Count == 0 && llDiaryJournal.ChildCount == 0 ? ViewStates.Visible : ViewStates.Gone;
				showTutorial();
			});
		}

		/// <summary>The diary tutorial, once: marked shown in the core and in the account's stored settings, as home's is.</summary>
		void showTutorial()
		{
			if (model.IsShowTutorial(AppCore.TUTORIAL_DIARY))
				return;
			core.isShowTutorials[AppCore.TUTORIAL_DIARY] = true;
			model.setTutorialValue(AppCore.TUTORIAL_DIARY, true);
			var dialog = new TutorialDialog();
			dialog.lstImage = new List<int> { Resource.Drawable.new_tutor_diary_a, Resource.Drawable.new_tutor_diary_b };
			dialog.Show(ChildFragmentManager, "");
		}
	}
}
