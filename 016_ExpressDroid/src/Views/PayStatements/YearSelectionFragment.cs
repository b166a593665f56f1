/*
 * Binds the year picker for pay statements to its layout inside the tab bar.
 */
using Android.Runtime;
using Express.Droid.Extensions;
using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.PayStatements;

namespace Express.Droid.Views.PayStatements
{
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    [Register("express.droid.views.PayStatements.YearSelectionFragment")]
    public class YearSelectionFragment : BaseFragment<YearSelectionViewModel>
    {
        /// <summary>
        /// Everything on screen is defined by this layout and its bindings.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_year_selection;
    }
}
