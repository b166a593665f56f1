/*
 * Job search results list backed by an MvxRecyclerView, with swipe-left removal and switchable
 * scrolling. OnCreate borrows the BottomActionsViewModel from the hosting TabBarView, OnCreateView
 * wires a SwipeCallback and a CustomLayoutManager, and a swipe ends in RemoveItem, which rebinds
 * the list and publishes a delete message carrying the removed entry's id instead of removing it
 * locally.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Plugin.Messenger;


using Express.Droid.Adapters;
using Express.Droid.Callbacks;
using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.Droid.Presenters;
using Express.Messages;
using Express.Models.Shared;
using Express.ViewModels;
using Express.ViewModels.Search;
using MvvmCross;
using Application = Android.App.Application;


namespace Express.Droid.Views
{
  [Register("express.droid.views.JobSearchTableView")]
  public class JobSearchTableView : BaseFragment<JobSearchTableViewModel>, ISwipeableView
  {
    private CustomLayoutManager _customLayoutManager;
    public MvxRecyclerView recyclerView;

    protected override int FragmentId => Resource.Layout.fragment_jobsearch_swipebale;
    public bool SwipeEnabled => ViewModel.SwipeToRemoveEnabled;

    public string RemoveLabel => ViewModel.GetTranslation("Remove");

    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      try
      {
        Logger.Debug($"{GetType()}: Gettign Activity as TabBarView");

        // When the host activity is not a TabBarView this is null, the next access throws
        // NullReferenceException, and the catch below only logs it, leaving BottomActionsViewModel
        // unassigned.
        var tabBarView = Activity as TabBarView;


        Logger.Debug($"{GetType()}: Getting view model from TabBarView");

        var tabBarViewModel = tabBarView.ViewModel;


        Logger.Debug($"{GetType()}: Getting BottomActionsViewModel");
        var bottomActionsViewModel = tabBarViewModel.BottomActionsViewModel;

        Logger.Debug($"{GetType()}: Assigning BottomActionsViewModel");

        ViewModel.BottomActionsViewModel = bottomActionsViewModel;


      }
      catch (NullReferenceException e)
      {
        Logger.Error($"{GetType()}: {e.Message}");
      }

      Logger.Debug($"{GetType()}: Creating layout manager");


    }
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      var view = base.OnCreateView(inflater, container, savedInstanceState);

      recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.jobSearchTableView);

      // Must follow the FindViewById above, since the callback and the helper are bound to
      // recyclerView.
      SetUpItemTouchHelper();
      // Created with scrolling enabled; SetScrollingEnabled toggles it later through this same
      // instance.
      _customLayoutManager = new CustomLayoutManager(Context, true);
      recyclerView.SetLayoutManager(_customLayoutManager);




      return view;
    }

    public void ScrollToTop()
    {
      recyclerView.ScrollToPosition(0);
    }

    public void SetScrollingEnabled(bool enabled)
    {
      _customLayoutManager.ScrollEnabled = enabled;
    }

    public float ListViewFirstCellHeight(SearchMode searchMode)
    {
      return searchMode == SearchMode.Offices ? 137 : 125;
    }


    private void SetUpItemTouchHelper()
    {
      // Drag flags 0 and swipe direction Left: rows can only be swiped leftwards, never dragged.
      var simpleItemTouchCallback =
        new SwipeCallback(0, ItemTouchHelper.Left, recyclerView, this);

      var itemTouchHelper = new ItemTouchHelper(simpleItemTouchCallback);
      itemTouchHelper.AttachToRecyclerView(recyclerView);
    }


    public void RemoveItem(int position)
    {
      // Rebinds every row through NotifyDataSetChanged before the removal message is sent.
      HideRemoveContextButton();

      var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
      // Stays -1 when the row is neither a job nor an office response; job rows report Response.Id
      // and office rows Response.SiteCtlNum.
      int removedItem = -1;
      switch (ViewModel.Responses[position])
      {
        case JobResponseViewModel jobResponse:
          removedItem = jobResponse.Response.Id;
          break;

        case OfficeResponseViewModel officeResponse:
          removedItem = officeResponse.Response.SiteCtlNum;
          break;
      }

      // Removal itself is left to whoever handles BottomAction.SwipeDelete.
      messenger.Publish(new BottomActionsMessage(this, BottomAction.SwipeDelete, removedItem ));
    }

    private void HideRemoveContextButton()
    {
      RefreshRecyclerView();
    }

    public void RefreshRecyclerView()
    {
      var adapter = recyclerView.GetAdapter();
      // Does nothing while no adapter is attached.
      adapter?.NotifyDataSetChanged();
    }
  }

  /// <summary>
  /// Linear layout manager whose vertical scrolling can be switched off; both ScrollEnabled and the
  /// base check must allow it.
  /// </summary>
  class CustomLayoutManager : LinearLayoutManager
  {
    public bool ScrollEnabled { get; set; }

    public CustomLayoutManager(Context context, bool scrollEnabled) : base(context)
    {
      ScrollEnabled = scrollEnabled;
    }

    public override bool CanScrollVertically()
    {
      return ScrollEnabled && base.CanScrollVertically();
    }
  }
}
