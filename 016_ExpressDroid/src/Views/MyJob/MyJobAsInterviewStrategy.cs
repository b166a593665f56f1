/*
 * Supplies the two tabs of an interview job: the interview details, backed by a newly loaded
 * MyJobInterviewDetailsViewModel, and the map, which reuses the parent's MyJobMapItemViewModel.
 * Only the first tab can be selected or shown as enabled.
 */
using System;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Express.Droid.Adapters;
using Express.Droid.Converters;
using Express.Extensions;
using Express.Interfaces;
using Express.ViewModels.MyJobs;
using MvvmCross;
using MvvmCross.ViewModels;
using Google.Android.Material.Tabs;

namespace Express.Droid.Views.MyJob
{
    public class MyJobAsInterviewStrategy : MyJobStrategy
    {
        public MyJobAsInterviewStrategy(MyJobViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public override List<MvxViewPagerFragmentAdapter.FragmentInfo> GetFragments(Action<Fragment> fragmentFinishedLoading)
        {

            // Loaded anew on each call and stored on the parent view model, replacing any earlier
            // instance.
            ViewModel.MyJobInterviewDetailsViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel<MyJobInterviewDetailsViewModel>();

            // List order sets the tab positions: details at 0, and the map at 1 with an empty
            // title.
            return new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(MyJobInterviewFragment),
                    Title = ViewModel.DetailsButtonTitle,
                    ViewModel = ViewModel.MyJobInterviewDetailsViewModel,
                    OnFragmentFinishedLoading = fragmentFinishedLoading
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(MyJobMapItemFragment),
                    Title = "",
                    ViewModel = ViewModel.MyJobMapItemViewModel,
                    OnFragmentFinishedLoading = fragmentFinishedLoading
                },
            };
        }

        public override bool CanSelectTab(int index)
        {
            // Example: index 0 returns DetailsCommand.CanExecute(), while index 1 or any other
            // index returns false, so the pager stays where it is.
            return index == 0 && ViewModel.DetailsCommand.CanExecute();
        }

        public override List<Tuple<bool, TabLayout.Tab>> GetRefreshableTabs(TabLayout _pageTabs)
        {
            // The map tab's flag is fixed at false, whatever the view model says.
            return new List<Tuple<bool, TabLayout.Tab>> {
                new Tuple<bool, TabLayout.Tab>(ViewModel.DetailsEnabled, _pageTabs.GetTabAt(0)),
                new Tuple<bool, TabLayout.Tab>(false,  _pageTabs.GetTabAt(1)),
            };
        }
    }
}
