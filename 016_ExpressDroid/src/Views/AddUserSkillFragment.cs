/*
 * Hosts the add-user-skill screen and keeps the soft keyboard out of the way: it hides the
 * keyboard when the view is built, clears focus when the scroll view is touched, and hides it
 * again when the skill list intercepts a touch. It watches the view model through a weak
 * property-changed subscription, and when StateChanged points at a selected skill it scrolls the
 * list to that row. Back presses close an open list before they close the screen.
 */
using System.ComponentModel;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Express.Droid.CustomControls;
using Express.Droid.Extensions;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.WeakSubscription;

namespace Express.Droid.Views
{
    [ExpressTabBarMvxModal(false)]
    [Android.Runtime.Register("express.droid.views.AddUserSkillFragment")]
    public class AddUserSkillFragment : FocusableFragment<AddUserSkillViewModel>
    {
        private MvxRecyclerView _recyclerView;

        private InvalidatingScrollView _scrollView;

        /// <summary>
        /// Kept in a field so the weak subscription token stays referenced for as long as the
        /// fragment lives.
        /// </summary>
        private System.IDisposable _viewModelSubscription;

        protected override int FragmentId => Resource.Layout.fragment_add_user_skill;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            MvxTabsViewPresenter.HideKeyboard();

            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.scrollView);
            _scrollView.TouchAction += () => FocusController.ClearFocusHideKeyboard();

            _recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.rv);
            _recyclerView.InterceptTouchEvent += MvxRec_InterceptTouchEvent;

            _viewModelSubscription = ViewModel.WeakSubscribe(ViewModelPropertyChanged);

            return view;
        }

        public override System.Collections.Generic.List<Android.Views.View> GetFocusableViews(Android.Views.View view) =>
            new System.Collections.Generic.List<Android.Views.View>
            {
                view.FindViewById(Resource.Id.textInputNewUserSkill)
            };

        private void MvxRec_InterceptTouchEvent(object sender, RecyclerView.InterceptTouchEventEventArgs e)
        {
            // Handled stays false so the RecyclerView still scrolls and taps its items after the
            // keyboard is hidden.
            e.Handled = false;
            MvxTabsViewPresenter.HideKeyboard();
        }

        /// <summary>
        /// Always returns true, so the back press is consumed here: the first press only hides a
        /// visible list, and a later press runs CloseCommand.
        /// </summary>
        public override bool OnBack()
        {
            if (ViewModel.IsListVisible)
            {
                ViewModel.IsListVisible = false;
            }
            else
            {
                ViewModel.CloseCommand.Execute(this);
            }

            return true;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.StateChanged))
            {
                // ElementAtOrDefault gives null for an out-of-range index, so with 3 skills and
                // StateChanged 5 nothing scrolls and nothing throws; only a selected skill
                // triggers the scroll.
                if (ViewModel.Skills.ElementAtOrDefault(ViewModel.StateChanged)?.Selected == true)
                {
                    // Copied to a local so the posted scroll uses this index even if StateChanged
                    // changes before it runs.
                    var currentIndex = ViewModel.StateChanged;

                    // Post queues the scroll on the view's message queue, so it runs after the
                    // current work instead of inside the property-changed callback.
                    _recyclerView.Post(() => _recyclerView.ScrollToIndex((Android.Views.ViewGroup)View, currentIndex));
                }
            }
        }
    }
}
