/*
 * Change-password modal that gives each of its three password fields a keyboard Done handler and
 * subscribes to the change button's click. Done on any field hides the keyboard through the
 * hosting TabBarView. Other editor actions are left unhandled for default processing.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels.Profile;
using MvvmCross.Platforms.Android.WeakSubscription;
using static Android.Widget.TextView;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.ChangePasswordFragment")]
    [ExpressTabBarMvxModal(true)]
    public class ChangePasswordFragment : BaseFragment<ChangePasswordViewModel>
    {
        private NestedScrollView _nestedScrollView;
        private Button _changePasswordButton;
        private View _view;

        protected override int FragmentId => Resource.Layout.fragment_change_pasword;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Stored before AddDoneButtonAction runs, because that helper looks the fields up
            // through _view.
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            _nestedScrollView = _view.FindViewById<NestedScrollView>(Resource.Id.scroll_view);
            _changePasswordButton = _view.FindViewById<Button>(Resource.Id.change_password_button);
            _changePasswordButton.WeakSubscribe(nameof(TextView.Click), ChangePasswordButtonClick);

            AddDoneButtonAction(Resource.Id.field_current_password);
            AddDoneButtonAction(Resource.Id.field_new_password);
            AddDoneButtonAction(Resource.Id.field_password_confirm);

            return _view;
        }

        private void AddDoneButtonAction(int id)
        {
            var currentPass = _view.FindViewById<Droid.CustomControls.FormFieldView>(id).EditText;
            currentPass.EditorAction += HideKeyboardOnDoneEditorAction(currentPass);
        }

        private EventHandler<EditorActionEventArgs> HideKeyboardOnDoneEditorAction(View currentPass)
        {
            return (sender, args) =>
           {
               // Handled is true only for Done, so actions such as Next keep their default focus
               // movement.
               args.Handled = args.ActionId == ImeAction.Done;
               // The activity is cast to TabBarView, so this fragment must be hosted by one or the
               // cast throws.
               if (args.ActionId == ImeAction.Done)
               {
                   ((TabBarView)Activity).HideKeyboard(currentPass);
               }
           };
        }

        private void ChangePasswordButtonClick(object sender, EventArgs e)
        {
            // Walks up two parents from the focused view and searches that subtree for the confirm
            // field. If nothing has focus or a parent is missing, the chain yields null and
            // nothing happens.
            var currentFocus = (Activity as Android.App.Activity)?.CurrentFocus?.Parent?.Parent as View;
            currentFocus?.FindViewById(Resource.Id.field_password_confirm)?.RequestFocus();
        }
    }
}
