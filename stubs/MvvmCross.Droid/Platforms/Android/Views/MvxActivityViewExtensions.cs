// Stand-in for MvvmCross.Platforms.Android.Views.MvxActivityViewExtensions (MvvmCross 6.x): the view-model side of an
// activity's lifecycle - on create the setup is made sure, the view model is loaded from the intent (or the view's own
// view model type) and set as data context; appearing/disappearing/destroy go to the view model.
using System;
using Android.App;
using Android.OS;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public static class MvxActivityViewExtensions
    {
        public static void OnViewCreate(this IMvxAndroidView androidView, Bundle bundle)
        {
            var activity = (Activity)androidView;
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext).EnsureInitialized();
            if (androidView.ViewModel == null)
            {
                var container = Mvx.IoCProvider.Resolve<IMvxAndroidViewModelLoader>() as MvxAndroidViewsContainer;
                var viewModelType = container?.GetViewModelType(activity.GetType());
                androidView.ViewModel = Mvx.IoCProvider.Resolve<IMvxAndroidViewModelLoader>().Load(activity.Intent, null, viewModelType);
            }
            androidView.ViewModel?.ViewCreated();
            if (Mvx.IoCProvider.TryResolve<IMvxAndroidViewPresenter>(out var presenter) && presenter is MvxAndroidViewPresenter androidPresenter)
                androidPresenter.OnActivityCreated(activity);
        }

        public static void OnViewResume(this IMvxAndroidView androidView)
        {
            androidView.ViewModel?.ViewAppearing();
            androidView.ViewModel?.ViewAppeared();
        }

        public static void OnViewPause(this IMvxAndroidView androidView)
        {
            androidView.ViewModel?.ViewDisappearing();
        }

        public static void OnViewStop(this IMvxAndroidView androidView)
        {
            androidView.ViewModel?.ViewDisappeared();
        }

        public static void OnViewDestroy(this IMvxAndroidView androidView)
        {
            androidView.ViewModel?.ViewDestroy(((Activity)androidView).IsFinishing);
        }
    }
}
