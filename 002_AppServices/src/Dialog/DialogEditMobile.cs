/*
 * Shows a small dialog that asks for a mobile number and passes it to listeners. OnCreateView
 * inflates the layout, applies the bold font asset and wires the two buttons. The change button
 * validates the entry; only when it passes does it raise Dismissed with the text and close the
 * dialog, while cancel closes it without raising anything. OnResume sizes the window and forces a
 * collection. OnDestroy unhooks the handlers and drops every view reference before collecting
 * again.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AppServices.Utility;

namespace AppServices.Dialog
{
    /// <summary>
    /// Event data for Dismissed; Text holds the entered number exactly as typed, with no trimming.
    /// </summary>
    public class DialogEditMobileEventArgs : EventArgs
    {
        public string Text { get; set; }
    }

    public class DialogEditMobile : DialogFragment
    {
        TextView lblTitleEditMobile;
        EditText txtEditMobileNo;
        Button btnChangeEditMobile;
        Button btnCancelEditMobile;
        View view;

        /// <summary>
        /// Raised only by the change button after validation passes, never on cancel or an outside
        /// touch.
        /// </summary>
        public event DialogEditMobileEventHandler Dismissed;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A window feature has to be requested before the dialog's content is added, so this
            // comes first in OnCreateView.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.SetCanceledOnTouchOutside(true);
            view = inflater.Inflate(Resource.Layout.DialogEditMobile, container, false);

            try
            {
                btnChangeEditMobile = view.FindViewById<Button>(Resource.Id.btnChangeEditMobile);
                btnCancelEditMobile = view.FindViewById<Button>(Resource.Id.btnCancelEditMobile);
                lblTitleEditMobile = view.FindViewById<TextView>(Resource.Id.lblTitleEditMobile);
                txtEditMobileNo = view.FindViewById<EditText>(Resource.Id.txtEditMobileNo);

                // Each view gets its own Typeface loaded from the same asset path; if loading
                // throws, the catch below runs and the click handlers after it are not wired.
                lblTitleEditMobile.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                txtEditMobileNo.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnChangeEditMobile.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnCancelEditMobile.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                btnChangeEditMobile.Click += BtnChangeEditMobile_Click;
                btnCancelEditMobile.Click += BtnCancelEditMobile_Click;
            }
            catch (Exception ex)
            {
                // The view is still returned after an error, so the dialog opens with whatever
                // setup finished before the failure.
                Toast.MakeText(view.Context, "Error code : SOR-D101" + ex.Message, ToastLength.Long).Show();
            }

            return view;
        }

        void BtnCancelEditMobile_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }


        void BtnChangeEditMobile_Click(object sender, EventArgs e)
        {
            // Accepts only a non-empty entry of exactly 11 characters that begins with 09. For
            // example, a 10-character entry starting with 09, or an 11-character one starting with
            // 9, falls through to the else branch.
            if (!string.IsNullOrEmpty(txtEditMobileNo.Text) && txtEditMobileNo.Text.Length == 11 && txtEditMobileNo.Text.StartsWith("09"))
            {
                if (Dismissed != null)
                {
                    Dismissed(this, new DialogEditMobileEventArgs() { Text = txtEditMobileNo.Text });
                }
                Dismiss();
            }
            else
            {
                // Picks the toast: empty input gets its own warning, and any other rejected input
                // gets the second one.
                if (string.IsNullOrEmpty(txtEditMobileNo.Text))
                {
                    MessageBox.showToastMessage(view.Context, "شماره موبایل وارد نمایید.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
                }
                else
                {
                    MessageBox.showToastMessage(view.Context, "شماره موبایل معتبر نمی باشد.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
                }
            }
        }

        public override void OnResume()
        {
            // The window is set to wrap its content each time the dialog resumes.
            Dialog.Window.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
            base.OnResume();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            base.Dispose();
        }

        public override void OnDestroy()
        {
            try
            {
                // Unhook the handlers and drop the references so the Java views do not hold this
                // fragment alive; any failure is swallowed so the GC below still runs.
                btnChangeEditMobile.Click -= BtnChangeEditMobile_Click;
                btnCancelEditMobile.Click -= BtnCancelEditMobile_Click;
                lblTitleEditMobile = null;
                txtEditMobileNo = null;
                btnChangeEditMobile = btnCancelEditMobile = null;
                Dismissed = null;
                view = null;
                base.OnDestroy();
            }
            catch { }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }
    }
}
