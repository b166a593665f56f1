/*
 * A fragment for the skills list that scrolls a newly selected skill into view. It picks its
 * layout from the view model's AddSkillType and finds the scroll view and recycler after the base
 * inflates the view. It also listens weakly for view-model property changes. When StateChanged
 * names a selected skill, it posts a scroll that lines that item's bottom up with the visible
 * bottom of the scroll view.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.WeakSubscription;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using System.ComponentModel;
using System.Linq;
using Express.Interfaces.Dialog;
using Express.Droid.Services;
using Rect = Android.Graphics.Rect;

namespace Express.Droid.Views
{
    [Register("express.droid.views.AddSkillsFragment")]
    [ExpressTabBarMvxModal(false)]
    public class AddSkillsFragment : BaseFragment<AddSkillsViewModel>
    {
        NestedScrollView _scrollView;
        MvxRecyclerView _recyclerView;
        MvxNotifyPropertyChangedEventSubscription _viewModelSubscription;

        protected override int FragmentId
        {
            get
            {
                // This is read whenever the layout is needed, so ViewModel must already be set.
                // Only AddSkillsJobApply gets fragment_skillslist; every other type gets
                // fragment_myskillslist.
                return ViewModel.AddSkillType == AddSkillsViewModel.AddSkillsViewType.AddSkillsJobApply
                    ? Resource.Layout.fragment_skillslist
                    : Resource.Layout.fragment_myskillslist;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            MvxTabsViewPresenter.HideKeyboard();

            _scrollView = view.FindViewById<NestedScrollView>(Resource.Id.mySkillsScrollView);
            _recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.skills_recyclerview);

            // The subscription is kept in a field so it stays reachable for as long as the
            // fragment is.
            _viewModelSubscription = ViewModel.WeakSubscribe(ViewModelPropertyChanged);

            return view;
        }

        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.StateChanged):
                    // StateChanged is used as an index into MySkills. An out-of-range index yields
                    // null and no scroll, and an unselected skill is ignored.
                    if (ViewModel.MySkills.ElementAtOrDefault(ViewModel.StateChanged)?.Selected ?? false)
                    {
                        // The index is captured before Post so the deferred scroll uses this
                        // event's value. Post defers the scroll to a later pass of the UI message
                        // loop.
                        var currentIndex = ViewModel.StateChanged;
                        _scrollView.Post(() =>
                        {
                            ScrollToSkill(currentIndex);
                        });
                    }
                    break;
            }
        }

        private void ScrollToSkill(int index)
        {
            View skillItem = _recyclerView.GetChildAt(index);

            Rect scrollBounds = new Rect();
            _scrollView.GetGlobalVisibleRect(scrollBounds);

            Rect recyclerRect = new Rect();
            _recyclerView.GetDrawingRect(recyclerRect);
            ((ViewGroup)View).OffsetDescendantRectToMyCoords(_recyclerView, recyclerRect);

            RecyclerView.LayoutManager manager = _recyclerView.GetLayoutManager();

            // The recycler's fragment-relative top, plus the item's decorated bottom and the
            // status bar height, is compared with the screen-coordinate bottom of the visible
            // scroll area. For example, 63 + 200 + 900 = 1163 against 1000 scrolls down by 163. A
            // negative difference scrolls up.
            int bottom = GetStatusBarHeight() + recyclerRect.Top + manager.GetDecoratedBottom(skillItem);
            _scrollView.SmoothScrollBy(0, bottom - scrollBounds.Bottom);
        }

        private int GetStatusBarHeight()
        {
            int result = 0;
            // GetIdentifier returns 0 when the system dimension is absent, which leaves the height
            // at 0.
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }
    }
}
