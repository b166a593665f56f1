/*
 * Base activity that sends lifecycle and back-button events to the BaseFragment in the modal
 * container, and falls back to the activity's view model when that container has none. Resume and
 * pause try the modal fragment first, calling OnShow or OnHide. The view model is activated or
 * deactivated only when no modal is found, so a shown modal keeps the screen beneath it inactive.
 * Every touch is reported to the idle service resolved in OnCreate. A new intent carrying a "data"
 * extra becomes a notification that is passed to the notification service.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Views.Interfaces;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Notifications;
using Express.Services.Support;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Droid.Support.V4;
using Serilog;

namespace Express.Droid.Views
{
    public abstract class FragmentLifecycleActivity<T> : MvxFragmentActivity<T>, IModalFragmentSupportActivity where T : BaseViewModel
    {
        private IUserIdleService _userIdleService;

        /// <summary>
        /// Keeps the part after the dot only when the type name splits into exactly two parts:
        /// "A.B" gives "B", while "MainView" or "A.B.C" are used whole.
        /// </summary>
        protected string ViewName => GetType().Name.Split('.').Length != 2 ? GetType().Name : GetType().Name.Split('.')[1];

        protected abstract int ModalFragmentContainerId { get; }

        public int ModalFragmentsContainerId => ModalFragmentContainerId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _userIdleService = Mvx.IoCProvider.Resolve<IUserIdleService>();
        }

        protected override void OnResume()
        {
            base.OnResume();

            var bottomFragmentShown = NotifyTopFragmentToShow();
            if (!bottomFragmentShown)
            {
                NotifyRootParentActivityToShow();
            }
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            _userIdleService.RegisterUserActivity();

            return base.DispatchTouchEvent(ev);
        }

        protected override void OnPause()
        {
            // Pause mirrors resume, and the hide notification goes out before base.OnPause runs.
            var bottomFragmentHide = NotifyTopFragmentToHide();
            if (!bottomFragmentHide)
            {
                NotifyRootParentActivityToHide();
            }

            base.OnPause();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var data = intent.GetStringExtra(@"data");
            if (data != null)
            {
                INotificationWithPayload notification = Mvx.IoCProvider.Resolve<INotificationFactory>().CreateNotification(data);
                Mvx.IoCProvider.Resolve<INotificationService>().HandleNotificationAction(notification);
            }
        }

        public override void OnBackPressed()
        {
            var modalFragment = GetModalFragment();
            if (modalFragment != null)
            {
                // OnBack returning true means the modal handled back; false lets the default back
                // behaviour run.
                if (!modalFragment.OnBack())
                {
                    base.OnBackPressed();
                }
                return;
            }
            base.OnBackPressed();
        }

        public virtual void NotifyRootParentActivityToShow()
        {            
            ViewModel.OnActivated();
        }

        public virtual void NotifyRootParentActivityToHide()
        {
            ViewModel.OnDeactivated();
        }

        public virtual bool NotifyTopFragmentToShow()
        {
            var modalFragment = GetModalFragment();
            modalFragment?.OnShow();
            return modalFragment != null;
        }

        public virtual bool NotifyTopFragmentToHide()
        {
            var modalFragment = GetModalFragment();
            modalFragment?.OnHide();
            return modalFragment != null;
        }

        public BaseFragment GetModalFragment()
        {
            // Null when the container is empty or holds a fragment that is not a BaseFragment;
            // callers treat null as "no modal".
            return SupportFragmentManager.FindFragmentById(ModalFragmentContainerId) as BaseFragment;
        }
    }
}
