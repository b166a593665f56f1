/*
 * Fragment for the confirmation screen. It underlines the return-to-job-list button and resets the
 * view model's AnyButtonTapped flag each time the fragment is created. It answers every back press
 * with true. The other controls are only looked up and kept in fields.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Resources;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [ExpressTourGetStartedMvxModal(false)]
    [ExpressTabBarMvxModal(false)]
    [Register("express.droid.views.ConfirmationView")]
    public class ConfirmationView : BaseFragment<ConfirmationViewModel>
    {
        private TextView _buildYourProfileButton;
        private TextView _confirmationSubtitleLabel;
        private TextView _returnToJobListButton;
        private TextView _doneButton;

        protected override int FragmentId => Resource.Layout.confirmation_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _returnToJobListButton = view.FindViewById<TextView>(Resource.Id.return_to_job_list_button);
			// Assigning UnderlineText replaces any paint flags the text view already had rather
			// than adding to them.
			_returnToJobListButton.PaintFlags = PaintFlags.UnderlineText;

            _confirmationSubtitleLabel = view.FindViewById<TextView>(Resource.Id.confirmation_subtitle_label);

            _doneButton = view.FindViewById<TextView>(Resource.Id.done_button);

            _buildYourProfileButton = view.FindViewById <TextView>(Resource.Id.action_create_new_profile);

            return view;
        }

        public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
            // Because the flag is reset on creation, a newly created or recreated fragment starts
            // with no button press recorded.
            ViewModel.AnyButtonTapped = false;
        }

        /// <summary>
        /// Answers every back press with true and does nothing else.
        /// </summary>
        public override bool OnBack()
        {
           return true;
        }
    }
}
