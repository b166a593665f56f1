/*
 * Keeps a stack of child fragments in one content frame and tracks the top one in
 * _currentFragment. The root fragment from Init is added without a back stack entry.
 * HandleFragmentTransition pushes the other fragments and names each entry with the fragment's
 * UniqueImmutableCacheTag, so the BackStackChanged handler can find the new top after pops.
 * SetOnShowCurrentFragment shows whichever fragment is current at that moment.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Express.Droid.Fragments;
using Express.Droid.Fragments.Interfaces;
using Express.Droid.Helpers;
using Express.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.ViewModels;

namespace Express.Droid.Presenters
{
    public class DroidNavigationController : MvxFragment
    {
        /// <summary>
        /// Set to null on dispose, after which the show and hide calls do nothing.
        /// </summary>
        private BaseFragment _currentFragment;

        public static DroidNavigationController Init(BaseFragment initialFragment)
        {
            return new DroidNavigationController()
            {
                _currentFragment = initialFragment
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.fragment_navigation_controller, container, false);
            // IsAdded stops a second add when the view is recreated. The root has no back stack
            // entry, so the entry count stays at zero while it is on top.
            if (_currentFragment != null && !_currentFragment.IsAdded)
            {
                ChildFragmentManager.BeginTransaction().Add(Resource.Id.fragment_navigation_controller_content_frame, _currentFragment, _currentFragment.UniqueImmutableCacheTag).Commit();
            }

            ChildFragmentManager.BackStackChanged += ChildFragmentManager_BackStackChanged;
            return view;
        }

        /// <summary>
        /// Only acts on a BaseViewModel. Outside a secured flow, or when the authentication view
        /// should show, the fragment stays hidden during the activity check. The field is then read
        /// again, so a fragment pushed in the meantime is shown instead. With IsInSecuredFlow true
        /// and ShouldShowAuthenticationView false, the code goes straight to OnShow.
        /// </summary>
        public async void SetOnShowCurrentFragment()
        {
            if (_currentFragment?.ViewModel is BaseViewModel viewModel)
            {
                if (!viewModel.IsInSecuredFlow || viewModel.ShouldShowAuthenticationView)
                {
                    _currentFragment.OnHide();
                    if (_currentFragment?.View != null)
                    {
                        _currentFragment.View.Visibility = ViewStates.Gone;
                    }

                    await viewModel.EnsureUserIsActiveAndRegisterForIdleEvent();
                    if (_currentFragment == null)
                    {
                        return;
                    }
                }

                await _currentFragment.OnShow();
                if (_currentFragment?.View != null)
                {
                    _currentFragment.View.Visibility = ViewStates.Visible;
                }
            }
        }

        public void SetOnHideCurrentFragment()
        {
            _currentFragment?.OnHide();
        }

        private void ChildFragmentManager_BackStackChanged(object sender, EventArgs e)
        {
            var backStackIndex = ChildFragmentManager.BackStackEntryCount - 1;

            // An empty stack means only the root remains, so the first BaseFragment child becomes
            // current.
            if (backStackIndex < 0)
            {
                _currentFragment = (BaseFragment)ChildFragmentManager.Fragments.FirstOrDefault(v => v is BaseFragment);
                return;
            }

            // Entries [A, B] give index 1, so the fragment tagged like B becomes current. If no
            // tag matches, the field is left null.
            var fragmentName = ChildFragmentManager.GetBackStackEntryAt(backStackIndex)?.Name;
            _currentFragment = (BaseFragment)ChildFragmentManager.Fragments.FirstOrDefault(arg => arg is BaseFragment frag && frag.UniqueImmutableCacheTag == fragmentName);
        }

        public bool HandleBackButton()
        {
            // False comes either from an empty stack or from the fragment's own OnBack.
            if (ChildFragmentManager.BackStackEntryCount > 0)
            {
                var lastFragment = ChildFragmentManager.Fragments.LastOrDefault(frag => frag is BaseFragment) as BaseFragment;
                if (lastFragment != null)
                {
                    return lastFragment.OnBack();
                }
            }

            return false;
        }

        public bool RemoveFragment(IMvxViewModel viewModel)
        {
            var searchedFragment = ChildFragmentManager.Fragments.FirstOrDefault(fragmentCandidate => (fragmentCandidate as BaseFragment)?.ViewModel == viewModel) as BaseFragment;

            if (searchedFragment != null)
            {
                searchedFragment.OnHide();

                var previousCount = ChildFragmentManager.BackStackEntryCount;
                ChildFragmentManager.PopBackStackImmediate();
                var count = ChildFragmentManager.Fragments.Count;
                // If the entry count did not change and several fragments remain, the last one is
                // left out of the search. For example, fragments [Root, A] with zero entries
                // search only Root, while after a real pop the whole list is searched.
                var popped = count > 1 && previousCount == ChildFragmentManager.BackStackEntryCount;
                _currentFragment = (BaseFragment)ChildFragmentManager.Fragments.Take(popped ? count - 1 : count).LastOrDefault(fragment => fragment is BaseFragment);
                SetOnShowCurrentFragment();

                return true;
            }

            return false;
        }

        public void HandleFragmentTransition(BaseFragment fragment, bool handleAsChild)
        {
            _currentFragment?.OnHide();

            var fragmentTransaction = ChildFragmentManager.BeginTransaction();

            if (fragment is IAnimatedFragment animatedFragment)
            {
                FragmentTransactionAnimator.AddCustomAnimation(fragmentTransaction, animatedFragment.Animation);
            }

            // Add keeps the previous fragment in the frame beneath the new one, while Replace
            // removes it.
            if (handleAsChild)
            {
                fragmentTransaction.Add(Resource.Id.fragment_navigation_controller_content_frame, fragment, fragment.UniqueImmutableCacheTag);
            }
            else
            {
                fragmentTransaction.Replace(Resource.Id.fragment_navigation_controller_content_frame, fragment, fragment.UniqueImmutableCacheTag);
            }

            // The entry name is what the BackStackChanged handler matches on.
            fragmentTransaction.AddToBackStack(fragment.UniqueImmutableCacheTag);
            fragmentTransaction.Commit();

            // Commit only schedules the transaction, so the field is set directly here.
            _currentFragment = fragment;

            SetOnShowCurrentFragment();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            (_currentFragment as IDroidNavigationFragmentLifecycle)?.OnHide();
            // The fragment is hidden only if it implements IDroidNavigationFragmentLifecycle.
            _currentFragment = null;
        }

        public BaseFragment GetLastFragment()
        {
            return _currentFragment;
        }

        public void PopToFirst()
        {
            var backStackEntryCount = ChildFragmentManager.BackStackEntryCount;
            // The count is read once, so the loop leaves only the root added in OnCreateView.
            for (int i = 0; i < backStackEntryCount; i++)
            {
                ChildFragmentManager.PopBackStackImmediate();
            }
        }
    }
}
