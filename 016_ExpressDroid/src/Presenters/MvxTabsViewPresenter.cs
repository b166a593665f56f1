/*
 * Presents MvvmCross view models inside a single tab bar activity. When a fragment is not modal
 * and both a fragment type and a navigation controller for the selected tab exist, it is pushed
 * into that controller; in every other case it falls back to the AppCompat presenter's default
 * handling. Closing tries the tab's controller first. Otherwise it records the closed view model
 * and lets the base presenter pop it, so the pop handler can tell the next top fragment to show
 * without re-showing the closed one. Before each base fragment change the top modal is told to
 * hide, and after it the new top fragment or the tab's current fragment is told to show.
 */
using Android.Content;
using AndroidX.Fragment.App;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Express.Droid.Fragments;
using Express.Droid.Fragments.Interfaces;
using Express.Droid.Helpers;
using Express.Extensions;
using Express.Interfaces;
using Express.Presentation;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace Express.Droid.Presenters
{
    public class MvxTabsViewPresenter : MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatViewPresenter,
        IMvxViewPresenter, IPresenterHelper
    {
        /// <summary>
        /// Maps view model types to fragment types; only ShowFragment consults it.
        /// </summary>
        private readonly IFragmentTypeLookup _fragmentTypeLookup;
        /// <summary>
        /// Set in CloseFragment when the tab controller did not remove the fragment, and read after
        /// a pop to avoid calling OnShow on the fragment just closed.
        /// </summary>
        private IMvxViewModel _currentClosedViewModel;

        /// <summary>
        /// When this is null, every tab path falls through to the base presenter and CloseModalFlow
        /// does nothing.
        /// </summary>
        public Views.TabBarView TabBarView { get; set; }

        public MvxTabsViewPresenter(IEnumerable<Assembly> androidViewAssemblies, 
            IFragmentTypeLookup fragmentTypeLookup) : base(androidViewAssemblies)
        {
            _fragmentTypeLookup = fragmentTypeLookup;
        }
        
        public override void RegisterAttributeTypes()
        {
            // Base registration runs first, so the standard attributes keep working alongside the
            // three custom ones below.
            base.RegisterAttributeTypes();

            // Routes the custom attributes to the overridden ShowFragment and CloseFragment.
            AttributeTypesToActionsDictionary.Add(typeof(ExpressMvxFragmentAttribute),
                new MvxPresentationAttributeAction()
                {
                    ShowAction = (view, attribute, request) => ShowFragment(view, (ExpressMvxFragmentAttribute) attribute, request),
                    CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (ExpressMvxFragmentAttribute) attribute)
                });
            
            AttributeTypesToActionsDictionary.Add(typeof(ExpressTabBarMvxModalAttribute),
                new MvxPresentationAttributeAction
                {
                    ShowAction = (type, attribute, mvxViewModelRequest) => ShowFragment(type, (ExpressTabBarMvxModalAttribute) attribute, mvxViewModelRequest),
                    CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (ExpressTabBarMvxModalAttribute) attribute)
                });
            
            AttributeTypesToActionsDictionary.Add(typeof(ExpressTourGetStartedMvxModalAttribute),
                new MvxPresentationAttributeAction
                {
                    ShowAction = (type, attribute, mvxViewModelRequest) => ShowFragment(type, (ExpressTourGetStartedMvxModalAttribute) attribute, mvxViewModelRequest),
                    CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (ExpressTourGetStartedMvxModalAttribute) attribute)
                });
        }

        protected override Task<bool> ShowFragment(Type view,
            MvxFragmentPresentationAttribute presentationAttribute, MvxViewModelRequest request)
        {
            // The tab path needs both a navigation controller for the selected tab and a fragment
            // type registered for the view model.
            var droidNavigationController = TabBarView?.GetCurrentSelectedItem() as DroidNavigationController;
            if (droidNavigationController != null &&
                _fragmentTypeLookup.TryGetFragmentType(request.ViewModelType, out var fragmentType))
            {
                var isChild = false;
                // A positive FragmentContentId means modal by default. A style override replaces
                // that: Modal makes it modal, Child makes it a non-modal child, and any other
                // value makes it a plain push.
                bool isModal = presentationAttribute.FragmentContentId > 0; 
                var overridingPresentationStyle = GetOverridingPresentationStyle(request);
                if (!overridingPresentationStyle.IsNullOrEmpty())
                {
                    isModal = overridingPresentationStyle == PresentationStyle.Modal;
                    isChild = overridingPresentationStyle == PresentationStyle.Child;
                }
                
                if (!isModal)
                {
                    // The fragment is built through its parameterless constructor and must derive
                    // from BaseFragment or the cast throws.
                    var viewModelLoader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
                    var fragment = (BaseFragment) Activator.CreateInstance(fragmentType);
                    // An instance request reuses its existing view model; any other request has
                    // one loaded.
                    fragment.ViewModel =  request is MvxViewModelInstanceRequest viewModelInstanceRequest ?
                        viewModelInstanceRequest.ViewModelInstance : viewModelLoader.LoadViewModel(request, null, null);
                    droidNavigationController.HandleFragmentTransition(fragment, isChild);
                    // Reports success as soon as the controller is handed the fragment.
                    return Task.FromResult(true);
                }
            }   
            
            // Modal requests and any request missing a controller or fragment type reach here.
            return base.ShowFragment(view, presentationAttribute, request);
        }
        
        private static string GetOverridingPresentationStyle(MvxViewModelRequest request)
        {
            // Returns null when there are no presentation values or no override key.
            string overridingPresentationStyle = null;
            if (request.PresentationValues != null &&
                request.PresentationValues.ContainsKey(PresentationInfo.StyleOverride))
            {
                overridingPresentationStyle = request.PresentationValues[PresentationInfo.StyleOverride];
            }

            return overridingPresentationStyle;
        }

        protected override Task<bool> CloseFragment(IMvxViewModel viewModel,
            MvxFragmentPresentationAttribute attribute)
        {
            // The keyboard is hidden before either close path runs.
            HideKeyboard();

            // The result is null when no controller exists, and only true counts as handled.
            var removeResult = (TabBarView?.GetCurrentSelectedItem() as DroidNavigationController)?.RemoveFragment(viewModel);
            if (removeResult == true)
            {
                return Task.FromResult(true);
            }

            //Handling the modal fragment closing from other else
            _currentClosedViewModel = viewModel;
            // Records the view model just before the base pop, for the check in
            // NotifyTopFragmentToShowAfterFragmentPopped.
            return base.CloseFragment(viewModel, attribute);
        }

        protected override void OnBeforeFragmentChanging(FragmentTransaction ft, Fragment fragment, 
            MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            // Animations are set before the base presenter adds the fragment, because they only
            // affect operations added after them.
            if (fragment is IAnimatedFragment animatedFragment)
            {
                FragmentTransactionAnimator.AddCustomAnimation(ft, animatedFragment.Animation);
            }
            
            base.OnBeforeFragmentChanging(ft, fragment, attribute, request);
        }
        
        protected override void OnFragmentPopped(FragmentTransaction ft, Fragment fragment, 
            MvxFragmentPresentationAttribute attribute)
        {
            base.OnFragmentPopped(ft, fragment, attribute);
            // Runs after the base pop so the fragment now on top is the one notified.
            NotifyTopFragmentToShowAfterFragmentPopped();
        }
        
        private void NotifyTopFragmentToShowAfterFragmentPopped()
        {
            // If the activity still returns the closed view model's fragment, it is skipped.
            // Otherwise a modal gets OnShow and the method stops; with no modal, the tab's current
            // fragment is shown instead.
            var modalFragment = GetModalFragment();
            if (modalFragment?.ViewModel != _currentClosedViewModel)
            {
                // OnShow's task is not awaited; it resolves itself once the fragment has started.
                modalFragment?.OnShow();
                if (modalFragment != null)
                {
                    return;
                }
            }
            
            var droidNavigationController = TabBarView?.GetCurrentSelectedItem() as DroidNavigationController;
            droidNavigationController?.SetOnShowCurrentFragment();
        }

        private BaseFragment GetModalFragment()
        {
            // Only activities implementing the modal support interface can supply a modal
            // fragment.
            if (_currentActivity is Views.Interfaces.IModalFragmentSupportActivity modalSupportActivity)
            {
                return modalSupportActivity.GetModalFragment();
            }

            return null;
        }

        protected override void OnFragmentChanged(FragmentTransaction ft, 
            Fragment fragment, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            base.OnFragmentChanged(ft, fragment, attribute, request);
            // For a modal attribute the new fragment itself is told to show; otherwise the
            // selected tab's current fragment is told.
            if (attribute is IExpressMvxModalAttribute)
            {
                NotifyTopFragmentToShow(fragment as BaseFragment);
            }
            else
            {
                NotifyTopFragmentToShow();
            }
        }

        protected void NotifyTopFragmentToShow(BaseFragment modalFrag = null)
        {
            if (modalFrag != null)
            {
                // OnShow's task is discarded, and analytics tracking happens once the fragment
                // starts.
                modalFrag?.OnShow();
            }
            else
            {
                var droidNavigationController = TabBarView?.GetCurrentSelectedItem() as DroidNavigationController;
                droidNavigationController?.SetOnShowCurrentFragment();
            }
        }

        protected override void OnFragmentChanging(FragmentTransaction ft, Fragment fragment, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            // The current top fragment is told to hide before the base presenter swaps fragments.
            if (_currentActivity is Views.Interfaces.IModalFragmentSupportActivity modalSupportActivity)
            {
                modalSupportActivity.NotifyTopFragmentToHide();
            }
            
            base.OnFragmentChanging(ft, fragment, attribute, request);
        }

        /// <summary>
        ///     MvxViewPresenter alters the intent so that it will function
        ///     the same when app is paused and then resumed.
        ///     We store the bottom navigation activity in that way in order
        ///     to have only one activity for the entire app.
        ///     This causes several problems. One would be that out activity
        ///     is likely to become the "parent" activity of by all Activity
        ///     in the app, but that is not what we want at all.
        ///     Another one would be that any activity that inherits from
        ///     MvxActionBar activity and will overwrite OnCreate will
        ///     use that overwrite instead of the basic one create by Mvx.
        ///     We add the Intent.FlagActivityClearTask flag so that
        ///     the other intent created by Mvx to navigate will function 
        ///     as expected.
        /// </summary>
        protected override void ShowIntent(Intent intent, Android.OS.Bundle bundle)
        {
            // Both names are lower-cased, so this matches only when the component's class name
            // equals TabBarView's full type name, ignoring case.
            var navigationCaseName = intent.Component.ClassName.ToLower();
            var navigationClassName = typeof(Views.TabBarView).ToString().ToLower();
            var isTabNavigation = navigationCaseName == navigationClassName;

            if (isTabNavigation)
            {
                // ClearTask with NewTask starts the tab bar in a fresh task and finishes the
                // activities already in it.
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            }

            base.ShowIntent(intent, bundle);
        }

        
        Task<bool> IMvxViewPresenter.Show(MvxViewModelRequest request)
        {
            // This explicit implementation applies only to calls made through IMvxViewPresenter.
            HideKeyboard();

            // A request with no Android view is reported as handled, so nothing is shown and no
            // error is raised.
            if (!CanCreateAndroidView(request))
            {
                return Task.FromResult(true);
            }

            return base.Show(request);
        }

        /// <summary>
        /// Close all modals in the specified activity
        /// </summary>
        public void CloseModalFlow()
        {
            if (TabBarView == null)
                return;

            var modalFragmentManager = TabBarView.SupportFragmentManager;
            // The count is read once, and each synchronous pop removes one entry, so three entries
            // give three pops and an empty back stack.
            var modalFragmentStackCount = modalFragmentManager.BackStackEntryCount;
            for (int i = 0; i < modalFragmentStackCount; i++)
            {
                modalFragmentManager.PopBackStackImmediate();
            }
            
            var droidNavigationController = TabBarView.GetCurrentSelectedItem() as DroidNavigationController;
            // After the modals are gone, any pending navigation task on the tab's last view model
            // is cancelled, if that view model is a BaseViewModel.
            var lastFragment = droidNavigationController?.GetLastFragment();

            (lastFragment?.ViewModel as BaseViewModel)?.CancelNavigationTask();
        }

        private static bool CanCreateAndroidView(MvxViewModelRequest request)
        {
            // A missing view registration surfaces as a KeyNotFoundException from the translator
            // and counts as no view, as does a null intent.
            var viewModelRequestTranslator = Mvx.IoCProvider.Resolve<IMvxAndroidViewModelRequestTranslator>();
            try
            {
                var intent = viewModelRequestTranslator.GetIntentFor(request);
                return intent != null;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Resolved on every access, so it always reflects the current top activity and may be
        /// null.
        /// </summary>
        private static Android.App.Activity _currentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public static void HideKeyboard()
        {
            var currentActivity = _currentActivity;

            if (currentActivity == null)
                return;

            var inputMethodManager = currentActivity.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;

            // When nothing has focus, the token of a newly created, unattached view is used.
            var viewWhichHasFocus = currentActivity.CurrentFocus ?? new Android.Views.View(currentActivity);
            inputMethodManager?.HideSoftInputFromWindow(viewWhichHasFocus.WindowToken, 0);
        }

        /// <summary>
        /// Acts only when the top activity is the TabBarView.
        /// </summary>
        public static void HideBottomSheet()
        {
            (_currentActivity as Views.TabBarView)?.HideBottomActionsView();
        }

        /// <summary>
        /// Returns false when the tab bar or its view model is missing.
        /// </summary>
        public bool IsInSecuredFlow() => TabBarView?.ViewModel?.IsCurrentTabSecured() ?? false;
        
        /// <summary>
        /// Returns the source unchanged and ignores the bundle.
        /// </summary>
        public BaseViewModel GetCurrentPresentedViewModel(BaseViewModel presentationSource, IMvxBundle bundle) => presentationSource;
    }
}
