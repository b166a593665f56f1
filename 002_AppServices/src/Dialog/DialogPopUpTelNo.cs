/*
 * Lists the phone numbers passed in the "telNoArray" argument. Tapping a row remembers that
 * number, Confirm opens the phone dialer with it, and Close dismisses the dialog. The choice lives
 * only in mobileno and nothing is reported back to the caller. Confirm without a choice shows a
 * styled toast instead. OnDestroy unhooks the three handlers and clears fields, and OnDetach
 * disposes the managed wrapper.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Refractored.Controls;


using Android.Graphics;
using global::AppServices.Holder;
using global::AppServices.Repository;
using static Android.Widget.AdapterView;
using AppServices.Activities.Chat;

namespace AppServices.Dialog 
{
    public class DialogPopUpTelNo : DialogFragment
    {
        private ListView lstPopUpTelNo;
        private TextView lblTitlePopUpTelNo;
        private Button btnConfirmPopUpTelNo, btnClosePopUpTelNo;
        private ArrayAdapter<string> adapter;

        private View view;

        /// <summary>
        /// Empty by default, but the argument value replaces it and may be null.
        /// </summary>
        private string[] telNoArray = new string[] { };
        /// <summary>
        /// Stays empty until a row is tapped; Confirm uses emptiness to tell that nothing was
        /// chosen.
        /// </summary>
        private string mobileno = string.Empty;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.Dialog.SetCanceledOnTouchOutside(true);

            view = inflater.Inflate(Resource.Layout.DialogPopUpTelNo, container, false);
            try
            {
                Bundle bundle = base.Arguments;
                if (bundle != null)
                {
                    telNoArray = bundle.GetStringArray("telNoArray");
                }

                btnConfirmPopUpTelNo = view.FindViewById<Button>(Resource.Id.btnConfirmPopUpTelNo);
                btnClosePopUpTelNo = view.FindViewById<Button>(Resource.Id.btnClosePopUpTelNo);
                lblTitlePopUpTelNo = view.FindViewById<TextView>(Resource.Id.lblTitlePopUpTelNo);
                lstPopUpTelNo = view.FindViewById<ListView>(Resource.Id.lstPopUpTelNo);

                lblTitlePopUpTelNo.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnConfirmPopUpTelNo.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnClosePopUpTelNo.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                // Each string becomes one row rendered with the ListViewPopUpTel layout.
                adapter = new ArrayAdapter<string>(view.Context, Resource.Layout.ListViewPopUpTel, telNoArray);
                lstPopUpTelNo.Adapter = adapter;

                btnConfirmPopUpTelNo.Click += ImgConfirmPopUpTelNo_Click;
                btnClosePopUpTelNo.Click += ImgClosePopUpTelNo_Click;

                lstPopUpTelNo.ItemClick += LstPopUpTelNo_ItemClick;
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D103" + ex.Message, ToastLength.Short).Show();
            }
            return view;
        }

        private void LstPopUpTelNo_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A later tap simply replaces the stored number; the last tapped row is what Confirm
            // dials.
            mobileno = telNoArray[e.Position];
            e.View.Selected = true;
            e.View.SetBackgroundResource(Resource.Drawable.StyleShadowScreenOver);
        }

        void ImgClosePopUpTelNo_Click(object sender, System.EventArgs e)
        {
            Dismiss();
        }

        void ImgConfirmPopUpTelNo_Click(object sender, System.EventArgs e)
        {
            // The number is passed through persianTools.convertFromPersian and prefixed with
            // "tel:". ActionDial only opens the dialer with the number filled in and does not
            // place the call.
            if (!string.IsNullOrEmpty(mobileno))
            {
                Android.Net.Uri number = Android.Net.Uri.Parse("tel:" + AppServices.Utility.persianTools.convertFromPersian(mobileno));
                Intent callIntent = new Intent(Intent.ActionDial, number);
                StartActivity(callIntent);
            }
            else
            {
                // Shown when no row has been tapped yet: white text, the icon_msg icon, size 13,
                // short duration and the style_toast background.
                Utility.MessageBox.showToastMessage(view.Context, "لطفا یک شماره تماس را انتخاب نمایید.", Color.White, Resource.Drawable.icon_msg, 13, ToastLength.Short, Resource.Drawable.style_toast);
            }
        }

        public override void OnResume()
        {
            // The dialog wraps its content in both directions, unlike the full-width
            // job-distribution dialog.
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

        public override void OnDetach()
        {
            base.OnDetach();
            // The fragment lifecycle runs OnDestroy before OnDetach, so disposing here comes after
            // the fields have been cleared.
            Dispose();
        }

        public override void OnDestroy()
        {
            try
            {
                // Detaching the handlers before nulling the fields keeps the views from holding
                // references to this fragment. Exceptions are swallowed.
                btnConfirmPopUpTelNo.Click -= ImgConfirmPopUpTelNo_Click;
                btnClosePopUpTelNo.Click -= ImgClosePopUpTelNo_Click;

                lstPopUpTelNo.ItemClick -= LstPopUpTelNo_ItemClick;

                lstPopUpTelNo = null;
                lblTitlePopUpTelNo = null;
                btnConfirmPopUpTelNo = btnClosePopUpTelNo = null;
                adapter = null;
                telNoArray = null;
                mobileno = null;
                view = null;

                base.OnDestroy();
            }
            catch { }
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            Java.Lang.JavaSystem.Gc();
        }
    }
}
