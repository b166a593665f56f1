/*
 * Asks the user to type the SMS verification code sent to MobileNo. The expected code arrives in
 * the "SmsVerify" argument and is compared on the device. On a match, Dismissed is raised with
 * Confirm = true and the dialog closes. Otherwise one toast appears for empty input and another
 * for a wrong code. Cancel closes without raising anything, and touching outside does not close
 * the dialog. OnDestroy detaches handlers, clears fields and the event, then forces garbage
 * collection.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AppServices.Holder;
using AppServices.LocalCaching;
using AppServices.Repository;
using AppServices.Utility;
using AppServices.ViewModel;
using System;
using System.Text;

namespace AppServices.Dialog
{
    public class DialogVerifySms : DialogFragment
    {
        private TextView lblTitleVerifySms, lblMobileNoVerifySms;
        private EditText txtSmsVerifySms;
        private Button btnConfirmVerifySms, btnCancelVerifySms;

        private View view;

        private string MobileNo = string.Empty;
        /// <summary>
        /// The code the input must equal exactly, taken from the arguments.
        /// </summary>
        private string SmsVerify = string.Empty;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            // False, so the dialog only closes through its buttons or a successful check.
            base.Dialog.SetCanceledOnTouchOutside(false);

            view = inflater.Inflate(Resource.Layout.DialogVerifySms, container, false);

            // Unlike the other dialogs, arguments are read outside the try block.
            Bundle bundle = base.Arguments;
            if (bundle != null)
            {
                MobileNo = bundle.GetString("MobileNo");
                SmsVerify = bundle.GetString("SmsVerify");
            }
            try
            {
                btnConfirmVerifySms = view.FindViewById<Button>(Resource.Id.btnConfirmVerifySms);
                btnCancelVerifySms = view.FindViewById<Button>(Resource.Id.btnCancelVerifySms);
                lblTitleVerifySms = view.FindViewById<TextView>(Resource.Id.lblTitleVerifySms);
                lblMobileNoVerifySms = view.FindViewById<TextView>(Resource.Id.lblMobileNoVerifySms);
                txtSmsVerifySms = view.FindViewById<EditText>(Resource.Id.txtSmsVerifySms);

                lblTitleVerifySms.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                lblMobileNoVerifySms.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                txtSmsVerifySms.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnConfirmVerifySms.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnCancelVerifySms.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                // The Confirm button is wired to BtnChangeEditMobile_Click and Cancel to
                // BtnCancelEditMobile_Click.
                btnConfirmVerifySms.Click += BtnChangeEditMobile_Click;
                btnCancelVerifySms.Click += BtnCancelEditMobile_Click;

                // The number is shown with Persian digits through persianTools.convertToPersian.
                lblMobileNoVerifySms.Text = persianTools.convertToPersian(MobileNo);
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D104" + ex.Message, ToastLength.Short).Show();
            }
            return view;
        }

        void BtnCancelEditMobile_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        void BtnChangeEditMobile_Click(object sender, EventArgs e)
        {
            // All three checks must pass: input present, exactly five characters, and equal to
            // SmsVerify by exact, case-sensitive string comparison. With SmsVerify "12345", the
            // input "12345" passes, while "1234" fails the length check and gets the invalid-code
            // toast.
            if (!string.IsNullOrEmpty(txtSmsVerifySms.Text) && txtSmsVerifySms.Text.Length == 5 && txtSmsVerifySms.Text == SmsVerify)
            {
                // Raised before Dismiss, so the subscriber runs while the dialog is still showing;
                // a wrong code or Cancel never raises it.
                if (Dismissed != null)
                {
                    Dismissed(this, new DialogVerifySmsEventArgs() { Confirm = true });
                }
                Dismiss();
            }
            else
            {
                // Empty input gets a prompt to enter the code; any other failure, including wrong
                // length, gets the invalid-code message.
                if (String.IsNullOrEmpty(txtSmsVerifySms.Text))
                {
                    Utility.MessageBox.showToastMessage(view.Context, "کد فعال سازی وارد نمایید.", Android.Graphics.Color.White, Resource.Drawable.icon_msg, 13, ToastLength.Short, Resource.Drawable.style_toast);
                }
                else
                {
                    Utility.MessageBox.showToastMessage(view.Context, "کد فعال سازی معتبر نمی باشد.", Android.Graphics.Color.White, Resource.Drawable.icon_msg, 13, ToastLength.Short, Resource.Drawable.style_toast);
                }
            }
        }

        public override void OnResume()
        {
            // Wraps content in both directions on every resume.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            base.OnResume();

            // Forces a managed collection, waits for finalizers, then triggers a Java collection.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public override void OnDestroy()
        {
            try
            {
                // Handlers are detached before the fields are cleared; any exception here is
                // swallowed.
                btnConfirmVerifySms.Click -= BtnChangeEditMobile_Click;
                btnCancelVerifySms.Click -= BtnCancelEditMobile_Click;
                lblTitleVerifySms = null;
                txtSmsVerifySms = null;
                btnConfirmVerifySms = btnCancelVerifySms = null;
                MobileNo = SmsVerify = null;
                Dismissed = null;
                view = null;
                base.OnDestroy();
            }
            catch { }
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }

        /// <summary>
        /// Raised only after a successful check, with Confirm always true; OnDestroy sets it to
        /// null.
        /// </summary>
        public event DialogVerifySmsEventHandler Dismissed;
    }

    #region Event Handler
    /// <summary>
    /// Signature for Dismissed; sender is the dialog itself.
    /// </summary>
    public delegate void DialogVerifySmsEventHandler(object sender, DialogVerifySmsEventArgs e);

    /// <summary>
    /// Event data carrying whether the code was confirmed.
    /// </summary>
    public class DialogVerifySmsEventArgs : EventArgs
    {
        public bool Confirm { get; set; }
    }
    #endregion
}
