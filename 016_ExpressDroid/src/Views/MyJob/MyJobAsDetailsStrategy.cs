/*
 * Supplies the three tabs of a regular job: details, schedule and location. GetFragments loads
 * fresh details and schedule view models, stores them on the shared MyJobViewModel and pairs each
 * one with its fragment type and title. The map tab reuses the MyJobMapItemViewModel already on
 * the parent. Tab positions 0, 1 and 2 must match across GetFragments, CanSelectTab and
 * GetRefreshableTabs.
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
    public class MyJobAsDetailsStrategy : MyJobStrategy
    {
        public MyJobAsDetailsStrategy(MyJobViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public override List<MvxViewPagerFragmentAdapter.FragmentInfo> GetFragments(Action<Fragment> fragmentFinishedLoading)
        {
            // Each call loads new instances and overwrites the ones stored on the parent view
            // model.
            ViewModel.MyJobDetailsViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel<MyJobDetailsViewModel>();
            ViewModel.MyJobScheduleViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel<MyJobScheduleViewModel>();

            return new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(MyJobDetailsFragment),
                    Title = ViewModel.DetailsButtonTitle,
                    ViewModel = ViewModel.MyJobDetailsViewModel,
                    OnFragmentFinishedLoading = fragmentFinishedLoading
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(MyJobScheduleFragment),
                    Title = ViewModel.ScheduleButtonTitle,
                    ViewModel = ViewModel.MyJobScheduleViewModel,
                    OnFragmentFinishedLoading = fragmentFinishedLoading
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(MyJobMapItemFragment),
                    Title = ViewModel.LocationButtonTitle,
                    ViewModel = ViewModel.MyJobMapItemViewModel,
                    OnFragmentFinishedLoading = fragmentFinishedLoading
                },
            };
        }

        /// <summary>
        /// Gates a tab switch on the matching command's CanExecute; an index outside 0 to 2, such
        /// as 3, returns false and so blocks the switch.
        /// </summary>
        public override bool CanSelectTab(int index)
        {
            switch (index)
            {
                case 0:
                    return ViewModel.DetailsCommand.CanExecute();
                case 1:
                    return ViewModel.ScheduleCommand.CanExecute();
                case 2:
                    return ViewModel.LocationCommand.CanExecute();
            }

            return false;
        }

        public override List<Tuple<bool, TabLayout.Tab>> GetRefreshableTabs(TabLayout _pageTabs)
        {
            // Each tuple pairs a tab's enabled flag with the tab at that position; GetTabAt
            // returns null for a position the TabLayout does not have.
            return new List<Tuple<bool, TabLayout.Tab>> {
                new Tuple<bool, TabLayout.Tab>(ViewModel.DetailsEnabled, _pageTabs.GetTabAt(0)),
                new Tuple<bool, TabLayout.Tab>(ViewModel.ScheduleEnabled, _pageTabs.GetTabAt(1)),
                new Tuple<bool, TabLayout.Tab>(ViewModel.LocationEnabled, _pageTabs.GetTabAt(2))
            };
        }
    }
}
