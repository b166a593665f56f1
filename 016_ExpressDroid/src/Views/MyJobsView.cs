/*
 * Top-level My Jobs view with an Active/Past tab strip and an animated pull-to-refresh tip.
 * Selecting a tab runs the matching view model command, then selects the tab that matches the view
 * model's JobType, so the strip follows the resulting state. The view model's ShowTip is bound to
 * this view's ShowTip; when it turns true, the tip grows and shrinks through two pairs of chained
 * animators and the view model flag is reset. It also installs a contextual-help position provider
 * for a tab bar button.
 */
using Android.Animation;
using AndroidX.Fragment.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Google.Android.Material.Tabs;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.MyJobs;
using MvvmCross.Binding.BindingContext;
using Orientation = Android.Widget.Orientation;
using Java.Lang;
using Android.Graphics.Drawables;
using Android.Content.Res;

namespace Express.Droid.Views
{
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class MyJobsView : BaseFragment<MyJobsViewModel>, TabLayout.IOnTabSelectedListener
    {
        /// <summary>
        /// Milliseconds. Both expand animations wait collapseAnimationDelay, and each collapse
        /// starts after its own delay once its expand ends. Width grows from 1000 to 1150 ms and
        /// shrinks from 2400 to 2800; height grows from 1000 to 1400 and shrinks from 2400 to 2600.
        /// </summary>
        private const int widthAnimationExpandDuration = 150;
        private const int widthAnimationCollapseDuration = 400;
        private const int heightAnimationExpandDuration = 400;
        private const int heightAnimationCollapseDuration = 200;
        private const int widthAnimationCollapseDelay = 1250;
        private const int heightAnimationCollapseDelay = 1000;
        private const int collapseAnimationDelay = 1000;

        private TabLayout _pageTabs;

        /// <summary>
        /// Pixels taken off the tab bar height to get the Y of the help marker.
        /// </summary>
        private const int _marginBottom = 30;

        public MyJobsViewModel ViewModel => base.ViewModel;

        private View _view;

        private TextView _pullToRefreshHelp;

        private bool _showTip;
        /// <summary>
        /// The tip is shown only when the value changes to true; setting the same value, or false,
        /// shows nothing.
        /// </summary>
        public bool ShowTip
        {
            get => _showTip;
            set
            {
                if (_showTip == value)
                    return;

                _showTip = value;

                if (!_showTip)
                    return;

                ShowPullToRefreshTip();
            }
        }

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_myjobs; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            TabLayout pageTitleStrip = _view.FindViewById<TabLayout>(Resource.Id.tlMyJobsOptions);

            // Without the tab layout, the method returns before the tabs, the tip label and the
            // ShowTip binding are set up.
            if (pageTitleStrip == null)
            {
                Logger.Error("Failed to find my jobs view");
                return _view;
            }

            _pageTabs = pageTitleStrip;

            TabLayout.Tab activeJobTab = _pageTabs.NewTab().SetText(ViewModel.ActiveJobsButtonTitle);
            // Tags are matched as strings in OnTabSelected.
            activeJobTab.SetTag("ActiveTab");

            TabLayout.Tab pastJobTab = _pageTabs.NewTab().SetText(ViewModel.PastJobsButtonTitle);
            pastJobTab.SetTag("PastTab");

            // TabLayout selects the first tab added when nothing is selected; the listener is
            // added afterwards, so that initial selection runs no command.
            _pageTabs.AddTab(activeJobTab);
            _pageTabs.AddTab(pastJobTab);
            _pageTabs.AddOnTabSelectedListener(this);

            _pullToRefreshHelp = _view.FindViewById<TextView>(Resource.Id.pullToRefreshHelp);

            var bindingSet = this.CreateBindingSet<MyJobsView, MyJobsViewModel>();

            bindingSet.Bind(this).For(t => t.ShowTip).To(vm => vm.ShowTip);

            bindingSet.Apply();

            return _view;
        }

        public void OnTabReselected(TabLayout.Tab tab)
        {
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            switch (tab.Tag.ToString())
            {
                case "ActiveTab":
                    ViewModel.ShowActiveJobsCommand.Execute();
                    break;

                case "PastTab":
                    ViewModel.ShowPastJobsCommand.Execute();
                    break;
            }

            // Selecting an already selected tab raises OnTabReselected instead of OnTabSelected,
            // so when the tab already matches JobType nothing runs again.
            if (ViewModel.JobType == MobileApi.Dto.Parameters.MyJobs.Enums.MyJobType.Active)
            {
                _pageTabs.GetTabAt(0).Select();
            } else
            {
                _pageTabs.GetTabAt(1).Select();
            }
        }

        private void ShowPullToRefreshTip()
        {
            // The tip starts at zero size so it stays hidden during the one-second delay before
            // the animations begin.
            _pullToRefreshHelp.LayoutParameters.Width = 0;
            _pullToRefreshHelp.LayoutParameters.Height = 0;
            _pullToRefreshHelp.RequestLayout();

            var screenSize = new Point();
            Activity.WindowManager.DefaultDisplay.GetSize(screenSize);

            var width = screenSize.X;
            var height = Context.Resources.GetDimensionPixelSize(Resource.Dimension.my_jobs_pull_to_refresh_height);

            // Width runs from half the screen to full and back; on a 1080 px screen, 540 to 1080
            // to 540.
            AnimateWidth(width / 2, width, widthAnimationExpandDuration, collapseAnimationDelay).AnimationEnd += (sender, args) =>
            {
                AnimateWidth(width, width / 2, widthAnimationCollapseDuration, widthAnimationCollapseDelay);
            };

            AnimateHeight(0, height, heightAnimationExpandDuration, collapseAnimationDelay).AnimationEnd += (sender, args) =>
            {
                AnimateHeight(height, 0, heightAnimationCollapseDuration, heightAnimationCollapseDelay);
            };

            // Resetting the view model flag lets a later true be a change again, so the tip can be
            // shown once more.
            ViewModel.ShowTip = false;
        }

        private ValueAnimator AnimateWidth(int startWidth, int endWidth, int duration, int delay = 0)
        {
            ValueAnimator animator = ValueAnimator.OfFloat(startWidth, endWidth);
            animator.Update += (sender, args) =>
            {
                _pullToRefreshHelp.LayoutParameters.Width = (int)args.Animation.AnimatedValue;
                _pullToRefreshHelp.RequestLayout();
            };

            animator.SetDuration(duration);
            animator.StartDelay = delay;
            animator.Start();

            return animator;
        }

        private ValueAnimator AnimateHeight(int startHeight, int endHeight, int duration, int delay = 0)
        {
            ValueAnimator animator = ValueAnimator.OfFloat(startHeight, endHeight);
            animator.Update += (sender, args) =>
            {
                _pullToRefreshHelp.LayoutParameters.Height = (int)args.Animation.AnimatedValue;
                _pullToRefreshHelp.RequestLayout();
            };

            animator.SetDuration(duration);
            // Only the height animation decelerates; the width animation uses the default
            // interpolator.
            animator.SetInterpolator(new DecelerateInterpolator());
            animator.StartDelay = delay;
            animator.Start();

            return animator;
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }

        #region Contextual help bar

        /// <summary>
        /// Example: tab bar 168 px tall, four tabs on a 1080 px screen gives a button width of 270,
        /// X = 540 + 67 = 607 and Y = 168 - 30 = 138, a quarter of the way into the third button.
        /// Returns null while the tab bar height is not positive.
        /// </summary>
        public override void SetupContextualHelpPositionProviders()
        {
            ViewModel.TabBarButtonPositionProvider = () =>
            {
                int tabBarViewHeight = ((TabBarView)Activity).TabBarViewHeight;
                int buttonsCount = ((TabBarView)Activity).TabsCount;
                if (tabBarViewHeight <= 0) return null;
                var widthOfButton = Resources.DisplayMetrics.WidthPixels / buttonsCount;
                var yOfButton = tabBarViewHeight - _marginBottom;
                var xOfButton = widthOfButton * 2 + widthOfButton / 4;

                return new Express.Services.ContextualHelp.Impl.ContextualHelpElementData(_view, xOfButton, yOfButton, true);
            };
        }

        #endregion
    }
}
