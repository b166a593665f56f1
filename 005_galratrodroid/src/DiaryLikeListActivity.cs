/*
 * Shows who reacted to a diary entry, with one tab per emotion. OnCreate deserializes the like
 * types passed as JSON in the launching Intent and lets the view model build its user lists. It
 * then builds LikeUserList and the parallel TabKey list: an "ALL" entry first, then one entry per
 * emotion group. The pager adapter only creates fragments that carry a tab position, and each
 * fragment reads TabKey and LikeUserList back from this activity. Finally the tab headers are
 * replaced with custom views showing a count and, for emotion tabs, an icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using galratro.application.ViewModels;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    using UserWithLikeEmotions = DiaryLikeEmotionsViewModel.UserWithLikeEmotion;
    
    [Activity(Label = "DiaryLikeListActivity")]
    public class DiaryLikeListActivity : ActivityBase
    {
        /// <summary>
        /// Intent extra keys; DIARY_LIKE_EMOTIONS must hold a JSON array that deserializes to a
        /// list of LikeType.
        /// </summary>
        public static string DIARY_LIKE_EMOTIONS = "diary_like_emotions";
        public static string DIARY_ID = "diaryId";

        ViewPager viewPager;
        TabLayout tabLayout;
        /// <summary>
        /// Tab keys in tab order, where TabKey[i] names the LikeUserList entry shown at pager
        /// position i. It is public because fragments read it from the activity.
        /// </summary>
        public List<string> TabKey = new List<string>();
        public Dictionary<string, List<UserWithLikeEmotions>> LikeUserList;
        DiaryLikeEmotionsViewModel model;
        DiaryLikePagerAdapter pageAdapter;
        /// <summary>
        /// Used here only for its likeDrawables table, which maps an emotion name to an icon.
        /// </summary>
        DiaryLikeAdapter likeAdapter = new DiaryLikeAdapter();
        AppCore core;

        // ui
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView toolbarTitle;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_diary_like_list);

            core = ApplicationCore.instance;
            model = new DiaryLikeEmotionsViewModel(core);

            string diaryId = Intent.GetStringExtra(DIARY_ID);
            var likeTypes = JsonConvert.DeserializeObject<List<LikeType>>(Intent.GetStringExtra(DIARY_LIKE_EMOTIONS));
            // The model must be filled before iniUI runs, since getLikeUserList reads its
            // UserWithLikeEmotions and UserGroupByEmotion.
            model.getUserWithLikeEmotionByLikeEmotions(likeTypes);

            viewPager = FindViewById<ViewPager>(Resource.Id.view_pager);
            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);

            // iniUI needs the viewPager and tabLayout found just above.
            iniUI();
            initToolbar();
        }

        void initToolbar()
        {
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbarTitle = toolbar.FindViewById<TextView>(Resource.Id.toolbar_title);

            SetSupportActionBar(toolbar);
            // The built-in title is hidden so that the localized text in the custom toolbar_title
            // view is the only title shown.
            SupportActionBar.SetDisplayShowTitleEnabled(false);
			toolbarTitle.Text = core.lang("LIKE_EMOTION_LIST_TITLE");
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's home/up button closes this screen.
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        void iniUI()
        {
            getLikeUserList();
            pageAdapter = new DiaryLikePagerAdapter(this.SupportFragmentManager, LikeUserList);
            viewPager.Adapter = pageAdapter;
            // SetupWithViewPager creates one tab per adapter page, so the custom tab views can
            // only be attached after this call.
            tabLayout.SetupWithViewPager(viewPager);
            FnSetupTabIconsWithText();
        }

        void getLikeUserList()
        {
            LikeUserList = new Dictionary<string, List<UserWithLikeEmotions>>();

            // The "ALL" tab comes first and lists every user, whatever the emotion.
            TabKey.Add("ALL");
            LikeUserList.Add("ALL", model.UserWithLikeEmotions);

            foreach (var group in model.UserGroupByEmotion)
            {
                TabKey.Add(group.Key);
                // Add throws ArgumentException if a group key equals "ALL" or repeats a key
                // already added.
                LikeUserList.Add(group.Key, group.ToList<UserWithLikeEmotions>());
            }
        }

        void FnSetupTabIconsWithText()
        {
            var index = 0;
            // index counts tabs in step with the dictionary's enumeration, so this relies on that
            // order matching the insertion order used for TabKey and the pager pages.
            foreach (KeyValuePair<string, List<UserWithLikeEmotions>> UserList in LikeUserList)
            {
                var customView = this.LayoutInflater.Inflate(Resource.Layout.diaryLike_tab_item, null);
                var txtEmotion = customView.FindViewById<TextView>(Resource.Id.tv_tab_text);
                var txtEmotionIcon = customView.FindViewById<ImageView>(Resource.Id.iv_tab_icon);
                if (UserList.Key.Equals("ALL"))
                {
                    // The localized label is followed directly by the count, so 12 users give the
                    // label and then "12".
                    txtEmotion.Text = ApplicationCore.instance.lang("ALL") + UserList.Value.Count.ToString();
                    txtEmotionIcon.Visibility = ViewStates.Gone;
                    
                }
                else
                {
                    txtEmotion.Text = UserList.Value.Count.ToString();
                    // Looks up the icon for this tab's emotion key in the adapter's drawable
                    // table.
                    var LikeDrawable = likeAdapter.likeDrawables.Where(x => x.Key.Equals(UserList.Key)).FirstOrDefault();
                    txtEmotionIcon.SetImageResource(LikeDrawable.Value);
                    txtEmotionIcon.Visibility = ViewStates.Visible;
                    
                }
                
                tabLayout.GetTabAt(index).SetCustomView(customView);
               
                index++;

            }

        }
    }

    public class DiaryLikePagerAdapter : FragmentStatePagerAdapter
    {

        private Dictionary<string, List<DiaryLikeEmotionsViewModel.UserWithLikeEmotion>> pagesList;

        public DiaryLikePagerAdapter(Android.Support.V4.App.FragmentManager fm, Dictionary<string, List<DiaryLikeEmotionsViewModel.UserWithLikeEmotion>> pages) : base(fm)
        {
            pagesList = pages;
        }

        /// <summary>
        /// One page per dictionary entry, with "ALL" included.
        /// </summary>
        public override int Count => pagesList.Count();

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Only the position goes into the arguments; the fragment looks up its tab key and
            // users on the hosting activity.
            var fragment = new DiaryLikeListFragment();
            Bundle bundle = new Bundle();
            bundle.PutInt("POSITION", position);
            fragment.Arguments = bundle;

            return fragment;
        }

        

    }
}
