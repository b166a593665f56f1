/*
 * Shows one owner's health diaries in a RecyclerView as a flat list of year-month header rows,
 * each followed by the diary rows of that month. The fragment builds a DiaryTabViewModel with the
 * "all" filter and listens for its DiaryListUpdated event. It rebuilds the adapter's shared source
 * list on the UI thread whenever that event fires and every time the fragment resumes. Tapping a
 * row opens the detail screen for that diary. A separate static helper sizes a ListView tall
 * enough to show every row without scrolling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    public static class ListUtils
    {
        /// <summary>
        /// Same as the two-argument overload with no extra padding.
        /// </summary>
        public static void setDynamicHeight(ListView mListView)
        {
            setDynamicHeight(mListView, 0);
        }
        /// <summary>
        /// Measures every row the adapter produces and sets the list's height to their sum, plus
        /// the extra padding, the list's own top and bottom padding, and one divider per row.
        /// Example: 3 rows of 40px, divider 2px, top and bottom padding 8px each, and paddingHeight
        /// 0 give 16 + 120 + 6 = 142px.
        /// </summary>
        public static void setDynamicHeight(ListView mListView, int paddingHeight)
        {
            var mListAdapter = mListView.Adapter;
            // With no adapter there are no rows to measure, so the layout stays unchanged.
            if (mListAdapter == null)
            {
                // when adapter is null
                return;
            }
            int height = paddingHeight + mListView.PaddingTop + mListView.PaddingBottom;
            // Rows may be at most as wide as the list. The height spec of 0 below is UNSPECIFIED
            // mode, so each row takes its natural height.
            int desiredWidth = View.MeasureSpec.MakeMeasureSpec(mListView.Width, MeasureSpecMode.AtMost);
            for (int i = 0; i < mListAdapter.Count; i++)
            {
                // Passing null as convertView makes the adapter build a fresh row view for every
                // index.
                View listItem = mListAdapter.GetView(i, null, mListView);
                listItem.Measure(desiredWidth, 0);
                height += listItem.MeasuredHeight;
            }
            var Params = mListView.LayoutParameters;
            // The divider is counted once per row, not once per gap between rows.
            Params.Height = height + (mListView.DividerHeight * (mListAdapter.Count));
            mListView.LayoutParameters = Params;
            mListView.RequestLayout();
        }

    }

public class DiaryTabEntireFragment : Android.Support.V4.App.Fragment
{

    private AppCore core;
    private IList<DiaryListItem> source;
    private DiaryItemListRecyclerViewAdapter adapter;
    private DiaryTabViewModel model;

    private bool isLastItem = false;

    // UI
    private View view;
    private TextView txtDiaryListEmpty;
    private Android.Support.V7.Widget.RecyclerView lvDiary;
            


    public User Owner { get; set; }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        core = ApplicationCore.instance;
        source = new List<DiaryListItem>();
        // The adapter is given the same source list that updateView clears and refills, so
        // NotifyDataSetChanged is enough to show new data.
        adapter = new DiaryItemListRecyclerViewAdapter(Activity, Resource.Layout.Item_Diary_List_Layout_Entire, source, "all");
        adapter.itemClick += OnItemClick;

        // Owner must be set before OnCreate runs, because the model captures it here.
        model = new DiaryTabViewModel(ApplicationCore.instance, Owner, "all");
        model.DiaryListUpdated += onDiaryListUpdated;
        // Starts the first load. Results arrive through DiaryListUpdated, not as a return value.
        model.more();
        
            
    }

    void OnItemClick(object sender, int position)
    {
        var intent = new Intent(Activity, typeof(DiaryDetailViewActivity));
        // position indexes into source, the list bound to the adapter, so row positions and list
        // entries stay aligned.
        intent.PutExtra("diaryId", source[position].Diary.diary_id);
        intent.PutExtra("hid", source[position].Diary.hid);
        StartActivity(intent);

        GC.Collect();
    }

    /// <summary>
    /// Removes the handler before disposing the model, so a late update cannot reach a fragment
    /// whose views are already gone.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (txtDiaryListEmpty != null)
        {
            txtDiaryListEmpty.Dispose();
            txtDiaryListEmpty = null;
        }
        if (lvDiary != null)
        {
            lvDiary.Dispose();
            lvDiary = null;
        }
        if (view != null)
        {
            view.Dispose();
            view = null;
        }
        if (model != null)
        {
            model.DiaryListUpdated -= onDiaryListUpdated;
            model.Dispose();
            model = null;
        }
        if (adapter != null)
        {
            adapter.Dispose();
            adapter = null;
        }

        core = null;
        Owner = null;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // Inflate the layout for this fragment
        view = inflater.Inflate(
            Resource.Layout.diarytabentire_fragment, container, false);

        // findViewById()
        txtDiaryListEmpty = view.FindViewById<TextView>(Resource.Id.txtDiaryListEmpty);
        lvDiary = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.lvDiary);

        // The empty-state text comes from the core's localized string table.
        txtDiaryListEmpty.Text = core.lang("NO_DIARY_DATA_SO_FAR");

        var lm = new LinearLayoutManager(Activity);
        lm.Orientation = LinearLayoutManager.Vertical;

        lvDiary.SetLayoutManager(lm);
        lvDiary.SetAdapter(adapter);

        // The scroll listener gets the model directly, which links list scrolling to the model.
        lvDiary.AddOnScrollListener(new RecyclerScrollListener(model));

        return view;
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();
    }

    /// <summary>
    /// Reloads the model and renders at once with whatever list the model currently holds. Later
    /// results arrive through onDiaryListUpdated.
    /// </summary>
    public override void OnResume() // for every time fragment visible
    {
        base.OnResume();
        model.reload();
        updateView();
    }

    /// <summary>
    /// The event may be raised off the UI thread; updateView switches to it.
    /// </summary>
    void onDiaryListUpdated(object sender, EventArgs e)
    {
        updateView();
    }

    void updateView()
    {
        // All changes to source and the views happen on the UI thread, so the adapter never sees
        // the list half-built.
        Activity.RunOnUiThread(() =>
        {
            if (model != null && model.DiaryList != null)
            {
                // The list is rebuilt from scratch on every update. If the model or its list is
                // null, it stays as it was.
                source.Clear();

                // Groups diaries by the localized year-month string, then by day of month. LINQ
                // grouping keeps the order in which keys first appear, so sections follow the
                // model's order. Example: diaries dated 3 May, 1 May and 2 April give a May header
                // with both May rows, then an April header.
                var diaryListGroupedByYearMonth =
                    from diary in model.DiaryList
                    group diary by string.Format(core.lang("HEALTH_DIARY_DATE_FORMAT"),
                        diary.local_date_time.Year, diary.local_date_time.Month) into section
                    select new
                    {
                        key = section.Key,
                        item = from diary in section
                               group diary by diary.local_date_time.Day
                    };

                foreach (var section in diaryListGroupedByYearMonth)
                {
                    // A header row has only SectionTitle. Diary stays null, so IsSection is true
                    // for it.
                    source.Add(new DiaryListItem { SectionTitle = section.key });

                    // The day groups are flattened straight back into rows, so the only effect of
                    // grouping by day is to bring diaries from the same day next to each other.
                    foreach (var item in section.item)
                        foreach (var diary in item)
                            source.Add(new DiaryListItem { SectionTitle = section.key, Diary = diary });
                }
            }

            if (adapter != null)
                adapter.NotifyDataSetChanged();

            // The empty message shows only when the rebuilt list has no rows at all, headers
            // included.
            txtDiaryListEmpty.Visibility = source.Count() == 0 ? ViewStates.Visible : ViewStates.Gone;
        });
    }
}
}
