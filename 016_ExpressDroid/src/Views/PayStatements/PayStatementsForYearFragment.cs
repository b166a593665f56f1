/*
 * Binds the pay statements for one year to their layout, shown inside the tab bar.
 */
using Android.Runtime;
using Android.Text;
using Express.Droid.Adapters;
using Express.Droid.Extensions;
using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.PayStatements;
using Java.Lang;
using AndroidStringBuilder = System.Text.StringBuilder;

namespace Express.Droid.Views.PayStatements
{
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    [Register("express.droid.views.PayStatements.PayStatementsForYearFragment")]
    public class PayStatementsForYearFragment : BaseFragment<PayStatementsForYearViewModel>
    {
        /// <summary>
        /// The whole view comes from this layout; the fragment adds no code of its own.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_pay_statements_for_year;
    }
}
