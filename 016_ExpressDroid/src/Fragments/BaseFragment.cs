using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Express.Interfaces;
using MvvmCross;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Serilog;
using System;
using System.Threading.Tasks;

namespace Express.Droid.Fragments
{
    //https://github.com/MvvmCross/MvvmCross/issues/3060#issuecomment-260544831
    public abstract class BaseFragment : MvxFragment
    {
        protected readonly ILogger Logger;
        protected IAnalyticsService Tracker;

        private TaskCompletionSource<bool> _viewStartedTcs;
        private readonly IScreenNameService _screenNameService;
        private readonly string _uniqueImmutableCacheTag;

        /// <summary>
        /// Each instance gets a new GUID, so no two fragments share a cache tag.
        /// </summary>
        public override string UniqueImmutableCacheTag => _uniqueImmutableCacheTag;

        /// <summary>
        /// The view counts as modal only when its parent has this fixed resource id.
        /// </summary>
        protected virtual bool IsModal => ((ViewGroup)View?.Parent)?.Id == Resource.Id.tab_bar_modal_container;

        protected BaseFragment()
        {
            _uniqueImmutableCacheTag = $"{ViewName}_{System.Guid.NewGuid()}";
            // The instance is kept across configuration changes, so the start task and services
            // stay the same.
            RetainInstance = true;
            Logger = Mvx.IoCProvider.Resolve<ILogger>();
            Tracker = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            _viewStartedTcs = new TaskCompletionSource<bool>();
            _screenNameService = Mvx.IoCProvider.Resolve<IScreenNameService>();
        }

        /// <summary>
        /// onBack the fragment return true if the fragment should be closed. False if the fragment should not be closed.
        /// </summary>
        /// <returns></returns>
        public virtual bool OnBack()
        {
            return true;
        }

        protected string ViewName
        {
            get
            {
                // A type name with exactly one dot gives the part after the dot; any other name is
                // used whole.
                if (GetType().Name.Split('.').Length == 2)
                {
                    return GetType().Name.Split('.')[1];
                }

                return GetType().Name;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The inflated layout, not the result of base.OnCreateView, becomes the view.
            var parent = this.BindingInflate(FragmentId, null);
            Logger.Information($"{ViewName} created.");

            return parent;
        }

        public override void OnStart()
        {
            base.OnStart();
            // TrySetResult does nothing once the task is set, so a later OnStart is harmless.
            _viewStartedTcs.TrySetResult(true);
        }

        /// <summary>
        /// This function is called when the fragment finished loading, when we have finished initializing the viewmodel
        /// and all the UI elements are filled with data.
        /// The handler will be called with the current fragment.
        /// </summary>
        public Action<Fragment> FragmentFinishedLoadingHandler { get; set; }

        public virtual async Task OnShow()
        {
            //Track analytic screens after we can show UI fully
            await _viewStartedTcs.Task;
            var screenName = _screenNameService.GetScreenName(ViewModel, ViewName);
            Tracker.TrackScreen(screenName);
        }

        protected abstract int FragmentId { get; }
        public abstract void OnHide();
    }
}
