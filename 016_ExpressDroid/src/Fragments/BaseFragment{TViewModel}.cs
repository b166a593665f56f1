/*
 * Typed fragment base that ties a view model's lifecycle to fragment events and lays a device
 * authentication screen over the fragment when the view model asks for it. OnCreateView binds the
 * view model's IsDeviceAuthVisible to the property of the same name here. Setting it adds or
 * removes a DeviceAuthView fragment in the activity's fragment manager, keeps a static visibility
 * flag in step, and loads or clears the view model's DeviceAuthViewModel. Show and hide map to
 * OnActivated and OnDeactivated. After OnActivityCreated, OnFragmentFinished reports loading as
 * done to the view model and to FragmentFinishedLoadingHandler.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Express.Droid.Views;
using Express.Messages;
using Express.Models.Enums;
using Express.Droid.Presenters;
using Express.Extensions;
using Express.Services;
using Express.ViewModels;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using AndroidX.Fragment.App;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace Express.Droid.Fragments
{
    public abstract class BaseFragment<TViewModel> : BaseFragment, IDroidNavigationFragmentLifecycle where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Casts the untyped base view model, and setting goes through the base, so both properties
        /// always refer to the same object.
        /// </summary>
        public TViewModel ViewModel { get => (TViewModel)base.ViewModel; set => base.ViewModel = value; }
        protected DeviceAuthView DeviceAuthView;
        private AuthVisibilityEnum _isDeviceAuthVisible;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<BaseFragment<TViewModel>, BaseViewModel>();
            set.Bind(this).For(v => v.IsDeviceAuthVisible).To(vm => vm.IsDeviceAuthVisible);
            set.Apply();

            // A clickable root consumes touches, so taps do not reach views lying under this
            // fragment.
            view.Clickable = true;
            return view;
        }

        public override async Task OnShow()
        {
            await base.OnShow();
            ViewModel.OnActivated();
        }

        public override void OnHide()
        {
            ViewModel.OnDeactivated();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.Destroy();
        }

        public override bool OnBack()
        {
            ViewModel.ExternalClose();
            return true; // consumed back key presses by default
        }

        public AuthVisibilityEnum IsDeviceAuthVisible
        {
            get => _isDeviceAuthVisible;
            set
            {
                // Undefined is ignored and leaves both the stored value and the overlay untouched.
                if (value == AuthVisibilityEnum.Undefined)
                {
                    return;
                }

                _isDeviceAuthVisible = value;

                // The check uses the fragment manager rather than the stored value, so a repeated
                // Show does not add a second overlay and a repeated Hide does not remove one
                // twice.
                var isAuthViewAdded = IsAuthViewInStack();

                if (!isAuthViewAdded && _isDeviceAuthVisible == AuthVisibilityEnum.Show)
                {
                    AddDeviceAuthView();
                }

                if (isAuthViewAdded && _isDeviceAuthVisible == AuthVisibilityEnum.Hide)
                {
                    RemoveDeviceAuthView();
                }
            }
        }

        private void UpdateSweepstakes()
        {
            var messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();

            messenger.Publish(new UpdateSweepstakeMessage(this));
        }

        private bool IsAuthViewInStack()
        {
            var isAuthViewAdded = false;

            // A null activity or fragment manager yields false.
            var fragments = Activity?.SupportFragmentManager?.Fragments.Where(f => f is DeviceAuthView);
            if (fragments?.Any() == true)
            {
                isAuthViewAdded = true;
            }

            return isAuthViewAdded;
        }

        private void AddDeviceAuthView()
        {
            StaticSettings.DeviceAuthViewIsVisible = true;

            MvxTabsViewPresenter.HideKeyboard();

            var viewModelLoader = Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>();
            ViewModel.DeviceAuthViewModel = viewModelLoader.LoadViewModel<DeviceAuthViewModel>();

            DeviceAuthView = (DeviceAuthView)Activator.CreateInstance(typeof(DeviceAuthView));
            DeviceAuthView.ViewModel = ViewModel.DeviceAuthViewModel;

            // Modal screens put the overlay in the modal overlay container, and all others in the
            // main root container.
            var locationId = IsModal ? Resource.Id.root_layout_modal_overlay : Resource.Id.root_layout_container;

            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(locationId, DeviceAuthView, DeviceAuthView.UniqueImmutableCacheTag);
            trans.Commit();
        }

        private void RemoveDeviceAuthView()
        {
            RemoveDeviceAuthFragment();

            ViewModel.DeviceAuthViewModel = null;
            DeviceAuthView = null;
            StaticSettings.DeviceAuthViewIsVisible = false;

            UpdateSweepstakes();
        }

        /// <summary>
        /// Removes every DeviceAuthView in the activity, not just the one this fragment added, each
        /// in its own transaction. CommitAllowingStateLoss lets this run even after the activity
        /// state has been saved.
        /// </summary>
        public void RemoveDeviceAuthFragment()
        {
            if (Activity == null)
            {
                return;
            }

            foreach (var deviceAuthFragment in Activity.SupportFragmentManager.Fragments.Where(f => f is DeviceAuthView))
            {
                var trans = Activity.SupportFragmentManager.BeginTransaction();
                trans.Remove(deviceAuthFragment);
                trans.CommitAllowingStateLoss();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            SetupContextualHelpPositionProviders();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Posting defers the callback until the view's message queue runs it, after the
            // current lifecycle call has returned.
            View.Post(() => OnFragmentFinished());
        }

        public virtual void OnFragmentFinished()
        {
            ViewModel.OnFinishedLoading();
            FragmentFinishedLoadingHandler?.Invoke(this);
        }

        /// <summary>
        /// Hook for subclasses, called on every resume; the base does nothing.
        /// </summary>
        public virtual void SetupContextualHelpPositionProviders()
        {
            return;
        }
    }
}
