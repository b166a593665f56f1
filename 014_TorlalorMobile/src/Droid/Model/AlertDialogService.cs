/*
 * Shows modal Android dialogs on the activity returned by MainActivity.GetCurrentActivity(), in
 * two forms. The list form hands the tapped item's zero-based index to the caller through a small
 * Java listener object. The input form inflates a layout with a message label and one text field,
 * sets the field to numeric or text entry, and on OK passes the typed text on; both buttons
 * dismiss and dispose the dialog first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Localization;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Model
{
    internal class AlertDialogService : IAlertDialogService
    {
        public void Show(string title, IList<string> items, Action<int> itemSelectedCallback)
        {
            // Wraps the callback in a Java-side listener, since SetItems takes an
            // IDialogInterfaceOnClickListener rather than a delegate.
            OnClickListener onClickListener = new OnClickListener(itemSelectedCallback);

            var alert = new AlertDialog.Builder(MainActivity.GetCurrentActivity());
            alert.SetTitle(title);
            alert.SetItems(items.ToArray(), onClickListener);
            alert.Show();

        }

        private class OnClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            private readonly Action<int> _itemSelectedCallback;

            public OnClickListener(Action<int> itemSelectedCallback)
            {
                _itemSelectedCallback = itemSelectedCallback;
            }
            /// <summary>
            /// which is the position in the array given to SetItems, so tapping the third entry
            /// calls back with 2; with a null callback, taps do nothing.
            /// </summary>
            public void OnClick(IDialogInterface dialog, int which)
            {
                if (_itemSelectedCallback == null)
                {
                    return;
                }

                _itemSelectedCallback(which);
            }
        }

        private void FocusMainLayout()
        {
        }

        public void Show(string title, string message, bool inputIsNumeric, Action<string> userInputCallback)
        {
            var builder = new AlertDialog.Builder(MainActivity.GetCurrentActivity());

            var view = MainActivity.GetCurrentActivity().LayoutInflater.Inflate(Resource.Layout.alert_input_dialog,null);
            var messageTextView = view.FindViewById<TextView>(Resource.Id.messageTextView);
            messageTextView.Text = message;

            var messageEditText = view.FindViewById<EditText>(Resource.Id.messageEditText);
            messageEditText.InputType = inputIsNumeric ? InputTypes.ClassNumber : InputTypes.ClassText;

            builder.SetView(view);

            // Declared before the button handlers so their lambdas capture it; it is only assigned
            // by Create below, which is why the handlers test it for null.
            AlertDialog dialog = null;

            builder.SetTitle(title);

            builder.SetNegativeButton(Resources.Cancel, (EventHandler<DialogClickEventArgs>)((sender, index) => {
                if (dialog != null)
                {
                    dialog.Dismiss();
                    dialog.Dispose();
                }

                FocusMainLayout();
            }));

            builder.SetPositiveButton(Resources.Ok, (EventHandler<DialogClickEventArgs>) ((sender, index) => {
                if (dialog != null)
                {
                    dialog.Dismiss();
                    dialog.Dispose();
                }

                if (userInputCallback != null)
                {
                    // Reads the field at click time, so the callback receives whatever was typed,
                    // as a string even when numeric input was chosen.
                    userInputCallback(messageEditText.Text);
                }

                FocusMainLayout();
            }));

            dialog = builder.Create();
            dialog.Show();
        }
    }
}
