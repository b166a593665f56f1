/*
 * Hosts the main tabbed screen. On creation it wraps each tab's view in a
 * DroidNavigationController around the matching child view model, adds all five hidden, and then
 * shows the view model's current tab. The tab strip and the view model stay in step in both
 * directions: a tap sets CurrentTab and shows the tab if the view model keeps the value, and a
 * CurrentTab change coming from the view model selects and shows that tab. Only one tab is visible
 * at a time, tracked by _shownTab. Every switch notifies the outgoing and incoming controllers and
 * hides the bottom actions bar. The activity registers itself with the tabs presenter while alive.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Fragment.App;
using Express.Droid.Presenters;
using Express.Droid.Views.Profile;
using Express.Messages;
using Express.Resources;
using Express.ViewModels;
using Express.ViewModels.MyJobs;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid.Views
{
    /// <summary>
    /// The main screen: five tabs (search, watchlist, my jobs, messages, profile), each a
    /// DroidNavigationController holding its own stack, the bottom actions bar and the modal
    /// container the tab-bar modals are shown in.
    /// </summary>
    [Register("express.droid.views.TabBarView")]
    [Activity(
        Label = "TabBarView",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTask
    )]
    public class TabBarView : FragmentLifecycleActivity<TabBarViewModel>, TabLayout.IOnTabSelectedListener
    {
        private const int NumberOfTabs = 5;

        /// <summary>
        /// Indexed by tab position; this order must match the titles array and the strip's tabs,
        /// because position i always shows _tabs[i].
        /// </summary>
        private readonly DroidNavigationController[] _tabs = new DroidNavigationController[NumberOfTabs];
        private TabLayout _tabLayout;
        private View _bottomActionsContainer;
        private BottomActionsView _bottomActionsView;
        /// <summary>
        /// Kept so OnDestroy can end the messenger subscription.
        /// </summary>
        private MvxSubscriptionToken _bottomActionsToken;
        /// <summary>
        /// -1 means no tab is shown yet, so the first ShowTab has nothing to hide.
        /// </summary>
        private int _shownTab = -1;

        protected override int ModalFragmentContainerId => Resource.Id.tab_bar_modal_container;

        public int TabsCount => NumberOfTabs;

        /// <summary>
        /// 0 until OnCreate has found the tab layout.
        /// </summary>
        public int TabBarViewHeight => _tabLayout?.Height ?? 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            SetContentView(Resource.Layout.tab_bar_view);

            // Lets the presenter reach this activity; OnDestroy clears the link only if it still
            // points here.
            if (Mvx.IoCProvider.Resolve<IMvxAndroidViewPresenter>() is MvxTabsViewPresenter presenter)
            {
                presenter.TabBarView = this;
            }

            _tabs[0] = DroidNavigationController.Init(new ListingsView { ViewModel = ViewModel.ListingsViewModel });
            _tabs[1] = DroidNavigationController.Init(new TrackView { ViewModel = ViewModel.TrackViewModel });
            // The view model is assigned through BaseFragment<MyJobsViewModel>, so the base
            // class's ViewModel property is the one set.
            var myJobsView = new MyJobsView();
            ((Fragments.BaseFragment<MyJobsViewModel>)myJobsView).ViewModel = ViewModel.MyJobsViewModel;
            _tabs[2] = DroidNavigationController.Init(myJobsView);
            _tabs[3] = DroidNavigationController.Init(new MessagesView { ViewModel = ViewModel.MessagesViewModel });
            _tabs[4] = DroidNavigationController.Init(new ProfileView { ViewModel = ViewModel.ProfileViewModel });

            // Every tab is added once; only the selected one is visible, the others keep their
            // stacks while hidden.
            var transaction = SupportFragmentManager.BeginTransaction();
            for (int i = 0; i < NumberOfTabs; i++)
            {
                transaction.Add(Resource.Id.tab_bar_content, _tabs[i], "tab_" + i);
                transaction.Hide(_tabs[i]);
            }
            // CommitNow attaches all five tabs at once, before ShowTab hides or shows any of them.
            transaction.CommitNow();

            _bottomActionsContainer = FindViewById(Resource.Id.bottom_actions_container);
            _bottomActionsView = new BottomActionsView { ViewModel = ViewModel.BottomActionsViewModel };
            SupportFragmentManager.BeginTransaction()
                .Add(Resource.Id.bottom_actions_container, _bottomActionsView, _bottomActionsView.UniqueImmutableCacheTag)
                .CommitNow();
            // The bar starts hidden and appears only when a ShowBottomView message arrives.
            _bottomActionsContainer.Visibility = ViewStates.Gone;
            // Delivered on the main thread, so the handler can change view visibility directly.
            _bottomActionsToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().SubscribeOnMainThread<ListingsChangeMessage>(ListingsChangeMessageHandler);

            _tabLayout = FindViewById<TabLayout>(Resource.Id.tab_bar_tabs);
            var titles = new[] { General.Search, General.Watchlist, General.MyJobs, General.Messages, General.Profile };
            for (int i = 0; i < NumberOfTabs; i++)
            {
                // Passing false keeps AddTab from selecting a tab, and the tag records the index.
                _tabLayout.AddTab(_tabLayout.NewTab().SetText(titles[i]).SetTag(i), false);
            }
            _tabLayout.AddOnTabSelectedListener(this);

            // Lets the view model send a tab back to its first screen through CloseTabFlow.
            ViewModel.CloseTabFlowCommand = new MvxCommand<int>(CloseTabFlow);
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            // Selecting here fires OnTabSelected, which shows the tab; the ShowTab call after it
            // then returns early because the index equals _shownTab, and it still covers the case
            // where GetTabAt returns null.
            _tabLayout.GetTabAt(ViewModel.CurrentTab)?.Select();
            ShowTab(ViewModel.CurrentTab);
            UpdateMessagesBadge();
        }

        protected override void OnDestroy()
        {
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            // Ends the ListingsChangeMessage subscription so the messenger no longer calls into
            // this destroyed activity.
            _bottomActionsToken?.Dispose();
            if (Mvx.IoCProvider.Resolve<IMvxAndroidViewPresenter>() is MvxTabsViewPresenter presenter && presenter.TabBarView == this)
            {
                presenter.TabBarView = null;
            }
            base.OnDestroy();
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(TabBarViewModel.CurrentTab):
                case nameof(TabBarViewModel.InitialTabIndex):
                    // Property changes can arrive off the UI thread, so strip and fragment updates
                    // are posted to it; an InitialTabIndex change also re-shows CurrentTab.
                    RunOnUiThread(() =>
                    {
                        _tabLayout.GetTabAt(ViewModel.CurrentTab)?.Select();
                        ShowTab(ViewModel.CurrentTab);
                    });
                    break;
                case nameof(TabBarViewModel.MessagesBadge):
                    RunOnUiThread(UpdateMessagesBadge);
                    break;
            }
        }

        /// <summary>
        /// The bottom actions bar shows and hides as the search and watchlist tables publish: shown when a result is
        /// checked, hidden when none is left checked or the selection was acted on (saved, shared, applied, cancelled).
        /// </summary>
        private void ListingsChangeMessageHandler(ListingsChangeMessage message)
        {
            // Any other action leaves the bar as it is.
            if (message.NextAction == ListingsChangeMessage.ListingsAction.ShowBottomView || message.NextAction == ListingsChangeMessage.ListingsAction.HideBottomView)
            {
                _bottomActionsContainer.Visibility = message.NextAction == ListingsChangeMessage.ListingsAction.ShowBottomView ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private void UpdateMessagesBadge()
        {
            var messagesTab = _tabLayout?.GetTabAt(3);
            // Index 3 is the messages tab. With MessagesBadgeNumber 3 and MessagesBadge "3", the
            // title gets " (3)" appended; at 0 or below, the plain title returns.
            messagesTab?.SetText(ViewModel.MessagesBadgeNumber > 0 ? $"{General.Messages} ({ViewModel.MessagesBadge})" : General.Messages);
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // The view model refuses blocked tabs; the strip then goes back to the tab shown.
            ViewModel.CurrentTab = tab.Position;
            // Example: tapping tab 4 while the view model keeps CurrentTab at 2 reselects tab 2;
            // that calls back in here with position 2, which matches, and ShowTab(2) returns early
            // because tab 2 is already shown.
            if (ViewModel.CurrentTab != tab.Position)
            {
                _tabLayout.GetTabAt(ViewModel.CurrentTab)?.Select();
                return;
            }

            ShowTab(tab.Position);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
            // Tapping the selected tab again goes back to its first screen.
            CloseTabFlow(tab.Position);
        }

        private void ShowTab(int index)
        {
            // Out-of-range indexes and the tab already shown are ignored, so repeated calls do no
            // fragment work.
            if (index < 0 || index >= NumberOfTabs || index == _shownTab)
            {
                return;
            }

            var previous = _shownTab >= 0 ? _tabs[_shownTab] : null;
            // The outgoing controller is told before it is hidden.
            previous?.SetOnHideCurrentFragment();

            var transaction = SupportFragmentManager.BeginTransaction();
            if (previous != null)
            {
                transaction.Hide(previous);
            }
            transaction.Show(_tabs[index]);
            // Committed synchronously, so the incoming tab is visible before its controller is
            // told it is shown.
            transaction.CommitNow();

            _shownTab = index;
            // Every tab switch hides the bottom actions bar, whatever the new tab is.
            HideBottomActionsView();
            _tabs[index].SetOnShowCurrentFragment();
        }

        private void CloseTabFlow(int index)
        {
            if (index >= 0 && index < NumberOfTabs)
            {
                // Pops the tab's stack to its first screen; the null check covers an empty slot.
                _tabs[index]?.PopToFirst();
            }
        }

        public AndroidX.Fragment.App.Fragment GetCurrentSelectedItem()
        {
            // Returns the tab's navigation controller, not the fragment on top of its stack.
            return _shownTab >= 0 ? _tabs[_shownTab] : null;
        }

        public void HideBottomActionsView()
        {
            if (_bottomActionsContainer != null)
            {
                _bottomActionsContainer.Visibility = ViewStates.Gone;
            }
        }

        public void HideKeyboard(View view)
        {
            var inputMethodManager = GetSystemService(InputMethodService) as InputMethodManager;
            // Flag 0 asks for no special hide behaviour; a null view gives a null window token and
            // clears nothing.
            inputMethodManager?.HideSoftInputFromWindow(view?.WindowToken, 0);
            view?.ClearFocus();
        }

        public override bool NotifyTopFragmentToShow()
        {
            var modalShown = base.NotifyTopFragmentToShow();
            // The base result says whether a modal was shown; only when none was does the current
            // tab's top fragment get the show notification.
            if (!modalShown)
            {
                (GetCurrentSelectedItem() as DroidNavigationController)?.SetOnShowCurrentFragment();
            }
            return modalShown;
        }

        public override void OnBackPressed()
        {
            // A modal gets the back press first (base); otherwise the selected tab's stack pops.
            if (GetModalFragment() == null && (GetCurrentSelectedItem() as DroidNavigationController)?.HandleBackButton() == true)
            {
                return;
            }

            // Reached when a modal is shown or the current tab had nothing to pop.
            base.OnBackPressed();
        }
    }
}
