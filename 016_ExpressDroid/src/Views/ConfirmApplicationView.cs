/*
 * Fragment for the confirm-application form. It lets the user expand or collapse the EULA text,
 * and it shows either a back button or a close button. Which button appears depends on the
 * fragment back stack at the moment the view is created. The EULA text and its expand button share
 * one toggle handler and one expanded flag.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Register("express.droid.views.ConfirmApplicationView")]
    [ExpressTabBarMvxModal(false)]
    public class ConfirmApplicationView : BaseFragment<ConfirmApplicationViewModel>
    {
        private TextView eulaTv;
        private Button expandButton;

        /// <summary>
        /// Starts false, which matches the collapsed two-line state the toggle handler assumes on
        /// the first tap.
        /// </summary>
        private bool _eulaExpanded;

        protected override int FragmentId => Resource.Layout.confirm_application_form;

        new ConfirmApplicationViewModel ViewModel => base.ViewModel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            InitHideEulaMechanics(view);

            // With more than one back-stack entry, Back is shown and Close hidden; with one or
            // zero entries it is the other way round, so exactly one of the two buttons is
            // visible.
            var hasManyApplications = FragmentManager.BackStackEntryCount > 1;
            var backButton = view.FindViewById<TextView>(Resource.Id.back_button);
            var closeButton = view.FindViewById<TextView>(Resource.Id.close_button);
            backButton.Visibility = hasManyApplications ? ViewStates.Visible : ViewStates.Gone;
            closeButton.Visibility = hasManyApplications ? ViewStates.Gone : ViewStates.Visible;
            return view;
        }


        void InitHideEulaMechanics(View view)
        {
            eulaTv = view.FindViewById<TextView>(Resource.Id.eulaTextView);
            expandButton = view.FindViewById<Button>(Resource.Id.expand_button);

            // The text view is clickable as well as the button, because the button is hidden while
            // the text is expanded and the text is then the only way to collapse it.
            eulaTv.Click += ExpandClickHandler;
            expandButton.Click += ExpandClickHandler;
        }

        /// <summary>
        /// Each tap flips between two states: two lines with the expand button visible, or
        /// unlimited lines with the button gone.
        /// </summary>
        void ExpandClickHandler(object sender, EventArgs e)
        {
            if (_eulaExpanded)
            {
                eulaTv.SetMaxLines(2);
                expandButton.Visibility = ViewStates.Visible;
                _eulaExpanded = false;
            }
            else
            {
                eulaTv.SetMaxLines(int.MaxValue);
                expandButton.Visibility = ViewStates.Gone;
                _eulaExpanded = true;
            }
        }
    }
}
