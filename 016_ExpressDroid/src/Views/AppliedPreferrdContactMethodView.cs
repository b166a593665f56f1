/*
 * Shows the applied preferred contact method screen as a tab-bar modal. It underlines the done
 * label and routes the back press to the view model's DoneCommand.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.PreferredContactMethod;

namespace Express.Droid.Views
{
    [Register("express.droid.views.AppliedPreferrdContactMethodView")]
    [ExpressTabBarMvxModal(false)]
    public class AppliedPreferrdContactMethodView : BaseFragment<AppliedPreferredContactMethodViewModel>
    {
        protected override int FragmentId => Resource.Layout.apply_preferred_contact_method_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var doneLabelView = view.FindViewById<TextView>(Resource.Id.doneLabel);

            // The bitwise OR adds underlining and keeps every paint flag the label already has.
            doneLabelView.PaintFlags |= PaintFlags.UnderlineText;

            return view;
        }

        /// <summary>
        /// The back press runs DoneCommand with a null parameter and returns true.
        /// </summary>
        public override bool OnBack()
        {
            ViewModel.DoneCommand.Execute(null);
            return true;
        }
    }
}
