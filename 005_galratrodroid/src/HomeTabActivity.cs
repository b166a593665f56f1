/*
 * Hosts the main screen as a FragmentTabHost with five tabs, each tagged with one of the string
 * constants below and backed by its own fragment class. OnCreate builds the tabs, may show a
 * location prompt and hooks tab changes. OnNewIntent lets another screen switch to the overview
 * tab and pass an "hid" extra. Back presses are first offered to the current tab fragment's child
 * back stack.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
    [Activity(Label = "首頁")]
    public class HomeTabActivity : ActivityBase
    {
        /// <summary>
        /// Assigned in OnCreate and cleared in OnDestroy; the other methods read it, so they assume
        /// the activity is between those two calls.
        /// </summary>
        FragmentTabHost _tabHost;
        /// <summary>
        /// Intent extra key that OnNewIntent reads to choose a tab; the value must equal a tab tag,
        /// and only OVERVIEW is acted on.
        /// </summary>
        public const string TARGET_TAB = "TARGET";

        /// <summary>
        /// Tags passed to NewTabSpec; SetCurrentTabByTag, FindFragmentByTag and the CurrentTabTag
        /// comparisons all depend on these exact strings.
        /// </summary>
        public const string HOME = "HOME";

        public const string OVERVIEW = "OVERVIEW";

        public const string DAILY = "DAILY";

        public const string ARTICLE = "ARTICLE";
        public const string MORE = "MORE";
        public const string NOTIFY = "NOTIFY";


        public bool isLoadFirstTime = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.tabhost);
            _tabHost = FindViewById<FragmentTabHost>(Android.Resource.Id.TabHost);
            // Setup must run before AddTab; it binds the host to this activity's support fragment
            // manager and to the realtabcontent container where tab fragments are placed.
            _tabHost.Setup(this, SupportFragmentManager, Resource.Id.realtabcontent);

            View homeTabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab_indicator, null);
            homeTabView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "首頁";
            homeTabView.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.tab_home_ic);


            View overviewTabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab_indicator, null);
            overviewTabView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "總覧";
            overviewTabView.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.tab_overview_ic);

            View dailyTabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab_indicator, null);
            dailyTabView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "日誌";
            dailyTabView.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.tab_daily_ic);


            View articleTabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab_indicator, null);
            articleTabView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "知識圈";
            articleTabView.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.tab_article_ic);


            View moreTabView = LayoutInflater.From(this).Inflate(Resource.Layout.tab_indicator, null);
            moreTabView.FindViewById<TextView>(Resource.Id.txtTitle).Text = "更多";
            moreTabView.FindViewById<ImageView>(Resource.Id.icon).SetImageResource(Resource.Drawable.tab_more_ic);


            // Tabs appear in the order added, so HOME is index 0 and is shown first.
            _tabHost.TabWidget.SetDividerDrawable(null);
            _tabHost.AddTab(_tabHost.NewTabSpec(HOME).SetIndicator(homeTabView), Java.Lang.Class.FromType(typeof(HomeViewPageFragment)), null);
            _tabHost.AddTab(_tabHost.NewTabSpec(OVERVIEW).SetIndicator(overviewTabView), Java.Lang.Class.FromType(typeof(HealthOverviewViewPageFragment)), null);
            _tabHost.AddTab(_tabHost.NewTabSpec(DAILY).SetIndicator(dailyTabView), Java.Lang.Class.FromType(typeof(DiaryHomeFragment)), null);
            _tabHost.AddTab(_tabHost.NewTabSpec(ARTICLE).SetIndicator(articleTabView), Java.Lang.Class.FromType(typeof(ArticleHomeFragment)), null);
            _tabHost.AddTab(_tabHost.NewTabSpec(MORE).SetIndicator(moreTabView), Java.Lang.Class.FromType(typeof(MoreFeaturesFragment)), null);

            // The location prompt appears when ApplicationCore reports IsNextDay, and SetToday is
            // called right after on the same shared instance.
            if (ApplicationCore.instance.IsNextDay())
            {
                showLoactionDialog();
                ApplicationCore.instance.SetToday();
            }
            // Entering DAILY shows the location prompt only while IsAppOpened is false, then sets
            // the flag so later visits skip it; GC.Collect runs on every tab change, whatever the
            // tab.
            _tabHost.TabChanged += delegate (object sender, TabHost.TabChangeEventArgs e)
            {

                if (e.TabId == DAILY)
                {
                    RunOnUiThread(() =>
                    {
                        if (!ApplicationCore.instance.IsAppOpened)
                        {
                            showLoactionDialog();
                            ApplicationCore.instance.IsAppOpened = true;
                        }
                    });
                }
                GC.Collect();
            };
        }


        /// <summary>
        /// Allow calls requestLocationPermissions from the base class; Deny only dismisses, and the
        /// flags the callers set stay set.
        /// </summary>
        private void showLoactionDialog()
        {
            new AlertDialog.Builder(this).SetMessage("應用程式將開始使用您的位置")
            .SetPositiveButton("允許", (obj, args) =>
            {
                requestLocationPermissions();
            })
            .SetNegativeButton("拒絕", delegate (object obj, DialogClickEventArgs args)
            {
                (obj as AlertDialog).Dismiss();
            })
            .Create().Show();
        }
        public override View OnCreateView(string name, Context context, Android.Util.IAttributeSet attrs)
        {
            return base.OnCreateView(name, context, attrs);
        }
        /// <summary>
        /// For TARGET=OVERVIEW with hid=42, hid is copied into this.Intent, the activity's original
        /// intent, which OnNewIntent does not replace. The tab then switches to OVERVIEW, and its
        /// fragment is detached and reattached so its view is rebuilt and can read the new hid. A
        /// null, empty or other target changes nothing.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            // update target tab
            var target = intent.GetStringExtra(TARGET_TAB);
            if (!string.IsNullOrEmpty(target))
            {
                switch (target)
                {
                    case OVERVIEW:
                        this.Intent.PutExtra("hid", intent.GetStringExtra("hid"));
                        _tabHost.SetCurrentTabByTag(target);

                        Android.Support.V4.App.Fragment f = this.SupportFragmentManager.FindFragmentByTag(target);
                        if (f != null)
                        {
                            this.SupportFragmentManager.BeginTransaction()
                                .Detach(f)
                                .Attach(f)
                                .Commit();
                        }


                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Back pops one entry from the current tab fragment's child back stack. Only when that
        /// stack is empty does it finish the activity and end the whole process.
        /// </summary>
        public override void OnBackPressed()
        {
            Android.Support.V4.App.Fragment fragInstance = SupportFragmentManager.FindFragmentByTag(_tabHost.CurrentTabTag);
            if (fragInstance.ChildFragmentManager.BackStackEntryCount > 0)
            {
                fragInstance.ChildFragmentManager.PopBackStack();
                return;
            }
            this.Finish();
            // This will cause the current process to exit!
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>
        /// ClearAllTabs runs before Dispose, while the Java object still exists; nulling the field
        /// marks the host as gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_tabHost != null)
            {
                _tabHost.ClearAllTabs();
                _tabHost.Dispose();
                _tabHost = null;
            }

        }

        /// <summary>
        /// Result code 1 while HOME is the current tab makes the home fragment hide its loading
        /// indicator; other codes or tabs are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode.Equals(1))
            {
                if (_tabHost.CurrentTabTag == HOME)
                {
                    RunOnUiThread(() =>
                    {
                        (SupportFragmentManager.FindFragmentByTag(_tabHost.CurrentTabTag) as HomeViewPageFragment).HideLoading();
                    });
                }
            }
        }
    }

}
