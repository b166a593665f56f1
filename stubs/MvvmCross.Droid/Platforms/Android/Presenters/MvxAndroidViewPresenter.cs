// Stand-in for MvvmCross.Platforms.Android.Presenters.MvxAndroidViewPresenter with the MvxAppCompatViewPresenter fragment
// handling (MvvmCross 6.x): each view's presentation attribute ([MvxActivityPresentation], [MvxFragmentPresentation] or
// subclasses registered in AttributeTypesToActionsDictionary; none = activity, or fragment in the current activity) picks
// the show/close action. Activities start through intents from the request translator; fragments go into the host
// activity's SupportFragmentManager (the host activity is shown first when it is not on top).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace MvvmCross.Platforms.Android.Presenters
{
    public class MvxAndroidViewPresenter : MvxAttributeViewPresenter, IMvxAndroidViewPresenter
    {
        private readonly List<KeyValuePair<Type, MvxViewModelRequest>> _pendingFragments = new List<KeyValuePair<Type, MvxViewModelRequest>>();

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies;
        }

        protected IEnumerable<Assembly> AndroidViewAssemblies { get; }

        protected virtual Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        protected MvxAndroidViewsContainer ViewsContainer => (MvxAndroidViewsContainer)Mvx.IoCProvider.Resolve<IMvxAndroidViewModelRequestTranslator>();

        public override void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Add(typeof(MvxActivityPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowActivity(view, (MvxActivityPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseActivity(viewModel, (MvxActivityPresentationAttribute)attribute)
            });
            AttributeTypesToActionsDictionary.Add(typeof(MvxFragmentPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowFragment(view, (MvxFragmentPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (MvxFragmentPresentationAttribute)attribute)
            });
        }

        protected override Type GetViewType(Type viewModelType) => ViewsContainer.GetViewType(viewModelType);

        /// <summary>
        /// A view with several fragment attributes is shown by the one whose host is the activity on top (as MvvmCross
        /// does); otherwise the first attribute counts.
        /// </summary>
        public override IMvxPresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var fragmentAttributes = viewType.GetCustomAttributes(typeof(MvxFragmentPresentationAttribute), true).Cast<MvxFragmentPresentationAttribute>().ToList();
            if (fragmentAttributes.Count > 1)
            {
                var hostType = (CurrentActivity as IMvxView)?.ViewModel?.GetType();
                var attribute = fragmentAttributes.FirstOrDefault(a => a.ActivityHostViewModelType == hostType) ?? fragmentAttributes[0];
                attribute.ViewType = viewType;
                attribute.ViewModelType ??= request.ViewModelType;
                return attribute;
            }
            return base.GetPresentationAttribute(request);
        }

        public override IMvxPresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            if (typeof(Fragment).IsAssignableFrom(viewType))
                return new MvxFragmentPresentationAttribute((CurrentActivity as IMvxView)?.ViewModel?.GetType());
            return new MvxActivityPresentationAttribute();
        }

        // ---- activities ----

        protected virtual Task<bool> ShowActivity(Type view, MvxActivityPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var translator = Mvx.IoCProvider.Resolve<IMvxAndroidViewModelRequestTranslator>();
            var intent = request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null
                ? translator.GetIntentWithKeyFor(instanceRequest.ViewModelInstance, request).intent
                : translator.GetIntentFor(request);
            ShowIntent(intent, null);
            return Task.FromResult(true);
        }

        /// <summary>
        /// The bundle argument is never used here, so no activity options reach StartActivity,
        /// unlike MvvmCross, which passes the bundle on to StartActivity.
        /// </summary>
        protected virtual void ShowIntent(Intent intent, Bundle bundle)
        {
            var activity = CurrentActivity;
            if (activity == null)
            {
                intent.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(intent);
                return;
            }
            activity.StartActivity(intent);
        }

        protected virtual Task<bool> CloseActivity(IMvxViewModel viewModel, MvxActivityPresentationAttribute attribute)
        {
            var activity = global::Android.Runtime.ActivityThread.Activities.LastOrDefault(a => !a.IsDestroyed && (a as IMvxView)?.ViewModel == viewModel);
            if (activity == null)
                return Task.FromResult(false);
            activity.Finish();
            return Task.FromResult(true);
        }

        // ---- fragments ----

        protected virtual Task<bool> ShowFragment(Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var current = CurrentActivity;
            var hostType = attribute.ActivityHostViewModelType ?? (current as IMvxView)?.ViewModel?.GetType();
            if (current is FragmentActivity fragmentActivity && (current as IMvxView)?.ViewModel?.GetType() == hostType)
            {
                PerformShowFragmentTransaction(fragmentActivity.SupportFragmentManager, attribute, request);
                return Task.FromResult(true);
            }
            // the host activity comes first; the fragment follows when it is created
            _pendingFragments.Add(new KeyValuePair<Type, MvxViewModelRequest>(hostType, request));
            return Show(MvxViewModelRequest.GetDefaultRequest(hostType));
        }

        /// <summary>Called by the activities when created: shows the fragments that waited for this host.</summary>
        public void OnActivityCreated(Activity activity)
        {
            var viewModelType = (activity as IMvxView)?.ViewModel?.GetType();
            if (viewModelType == null || !(activity is FragmentActivity fragmentActivity))
                return;
            foreach (var pending in _pendingFragments.Where(p => p.Key == viewModelType).ToList())
            {
                _pendingFragments.Remove(pending);
                var attribute = (MvxFragmentPresentationAttribute)GetPresentationAttribute(pending.Value);
                PerformShowFragmentTransaction(fragmentActivity.SupportFragmentManager, attribute, pending.Value);
            }
        }

        protected virtual void PerformShowFragmentTransaction(AndroidX.Fragment.App.FragmentManager fragmentManager, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var fragmentName = attribute.ViewType.FullName;
            var fragment = (Fragment)Activator.CreateInstance(attribute.ViewType);
            if (fragment is IMvxView mvxView)
            {
                mvxView.ViewModel = request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null
                    ? instanceRequest.ViewModelInstance
                    : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            }
            var ft = fragmentManager.BeginTransaction();
            OnBeforeFragmentChanging(ft, fragment, attribute, request);
            if (attribute.AddToBackStack)
                ft.AddToBackStack(fragmentName);
            OnFragmentChanging(ft, fragment, attribute, request);
            ft.Replace(attribute.FragmentContentId, fragment, fragmentName);
            ft.CommitNow();
            OnFragmentChanged(ft, fragment, attribute, request);
        }

        protected virtual void OnBeforeFragmentChanging(FragmentTransaction ft, Fragment fragment, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
        }

        protected virtual void OnFragmentChanging(FragmentTransaction ft, Fragment fragment, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
        }

        protected virtual void OnFragmentChanged(FragmentTransaction ft, Fragment fragment, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
        }

        protected virtual void OnFragmentPopped(FragmentTransaction ft, Fragment fragment, MvxFragmentPresentationAttribute attribute)
        {
        }

        protected virtual Task<bool> CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            if (!(CurrentActivity is FragmentActivity activity))
                return Task.FromResult(false);
            var fragmentManager = activity.SupportFragmentManager;
            var fragmentName = attribute.ViewType?.FullName;
            var fragment = fragmentManager.Fragments.LastOrDefault(f => (f as IMvxView)?.ViewModel == viewModel)
                ?? fragmentManager.FindFragmentByTag(fragmentName);
            if (fragment == null)
                return Task.FromResult(false);
            var backStackIndex = -1;
            for (int i = fragmentManager.BackStackEntryCount - 1; i >= 0; i--)
            {
                if (fragmentManager.GetBackStackEntryAt(i)?.Name == fragment.Tag)
                {
                    backStackIndex = i;
                    break;
                }
            }
            if (backStackIndex >= 0)
            {
                // pops back to and including the fragment's entry
                for (int i = fragmentManager.BackStackEntryCount; i > backStackIndex; i--)
                    fragmentManager.PopBackStackImmediate();
                OnFragmentPopped(null, fragment, attribute);
                return Task.FromResult(true);
            }
            var ft = fragmentManager.BeginTransaction();
            ft.Remove(fragment);
            ft.CommitNow();
            OnFragmentPopped(ft, fragment, attribute);
            return Task.FromResult(true);
        }
    }
}
