/*
 * Defines the tab set of a job screen. A subclass builds the pager fragments, decides which tab
 * index may be selected and lists each tab with its enabled flag, all against the shared
 * ViewModel.
 */
using System;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Express.Droid.Adapters;
using Express.ViewModels.MyJobs;
using Google.Android.Material.Tabs;

namespace Express.Droid.Views.MyJob
{
    public abstract class MyJobStrategy
    {
        public MyJobViewModel ViewModel { get; set; }
        public abstract List<MvxViewPagerFragmentAdapter.FragmentInfo> GetFragments(Action<Fragment> fragmentFinishedLoading);
        public abstract bool CanSelectTab(int index);
        public abstract List<Tuple<bool, TabLayout.Tab>> GetRefreshableTabs(TabLayout _pageTabs);
    }
}
