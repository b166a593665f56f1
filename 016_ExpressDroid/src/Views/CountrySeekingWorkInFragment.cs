/*
 * Focusable fragment for choosing the country the user seeks work in, built around a single search
 * edit text. Tapping the transparent overlay drops focus. The focus controller's HideList callback
 * drops focus and also tells the view model to hide the list. The focus plumbing comes from
 * FocusableFragment, which is given the search field as its only focusable and clickable view.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.CountrySeekingWorkInFragment")]
    [ExpressTabBarMvxModal(false)]
    public class CountrySeekingWorkInFragment : FocusableFragment<CountrySeekingWorkInViewModel>
    {
        protected override int FragmentId => Resource.Layout.country_seeking_work_in;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var fcv = view.FindViewById<FocusControllerView>(Resource.Id.focusControllerView);
            var transaprentView = view.FindViewById<FrameLayout>(Resource.Id.transparent_view);
            transaprentView.Click += (sender, args) =>
            {
                // Calling ClearFocus on the root view takes focus away from whichever child holds
                // it, such as the search field.
                view.ClearFocus();
            };
            fcv.HideList = () => {
                view.ClearFocus();
                ViewModel.HideList();
            };

            return view;
        }

        /// <summary>
        /// Only the search field is reported, so the base class manages focus for that one view.
        /// </summary>
        public override List<View> GetFocusableViews(View view)
        {
            return new List<View> { view.FindViewById(Resource.Id.id_search_country_edit_text) };
        }

        public override void InitializeClickableViews(View view, List<View> views)
        {
            // Both helpers get the same search-field id, so a tap on the field updates the current
            // position and its focus changes are tracked.
            AddUpdateCurrentPositionOnClick(Resource.Id.id_search_country_edit_text);
            AddFocusChangeListenerToClickableView(Resource.Id.id_search_country_edit_text);
        }
    }
}
