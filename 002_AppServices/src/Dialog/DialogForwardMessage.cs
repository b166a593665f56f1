/*
 * Lets the user pick a contact from a filterable list and send that contact a copy of a message.
 * OnCreateView reads NxCode, MessageBody and a JSON list of AppUserForward from Arguments, builds
 * the list adapter and wires the filter box, list and buttons. A row click stores that row's
 * SnCode and FullName. The send button builds an AppSnMessages from them and posts it through
 * ApiRepository; on success it raises Dismissed and disposes, which dismisses the fragment
 * registered under the tag DialogForwardMessage. Cancel raises Dismissed the same way before
 * closing.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AppServices.Model;
using AppServices.Adapter;
using Newtonsoft.Json;
using static AppServices.Utility.MessageBox;
using AppServices.Repository;
using AppServices.Utility;

namespace AppServices.Dialog
{
    /// <summary>
    /// showDialog is false on every raise in this class, from both cancel and a successful send.
    /// </summary>
    public class DialogForwardMessageEventArgs : EventArgs
    {
        public bool showDialog { get; set; }
    }

    public class DialogForwardMessage : DialogFragment
    {
        ListView lstForwardMessage;
        TextView lblTitleForwardMessage;
        TextView lblMessageBodyForwardMessage;
        EditText txtFilterForwardMessage;
        Button btnSendForwardMsg;
        Button btnCancelForwardMsg;
        ListUsersForwardAdapter adapter;
        /// <summary>
        /// Starts empty and is replaced by the deserialized Arguments list when one is supplied.
        /// </summary>
        List<AppUserForward> listUserForward = new List<AppUserForward>();
        View view;
        ApiRepository api;
        /// <summary>
        /// NxCode is the sender code used as FromCode; SnCode and FullName start empty and are set
        /// only by a row click.
        /// </summary>
        string NxCode = string.Empty;
        string MessageBody = string.Empty;
        string SnCode = string.Empty;
        /// <summary>
        /// Out targets for insertMessage, overwritten by each send attempt that reaches the server
        /// call.
        /// </summary>
        string MxCode = string.Empty;
        string FullName = string.Empty;
        DateTime HostRegDateTime;

        public event DialogForwardMessageEventHandler Dismissed;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            // Touching outside does not close this dialog; the buttons and a successful send close
            // it.
            Dialog.SetCanceledOnTouchOutside(false);
            view = inflater.Inflate(Resource.Layout.DialogForwardMessage, container, false);
            api = new ApiRepository();
            try
            {
                var mBundle = Arguments;
                if (mBundle != null)
                {
                    NxCode = mBundle.GetString("NxCode");
                    MessageBody = mBundle.GetString("MessageBody");
                    // The JSON is parsed only when the key is present; otherwise the empty default
                    // list is kept.
                    if (mBundle.GetString("listUserForward") != null)
                        listUserForward = JsonConvert.DeserializeObject<List<AppUserForward>>(mBundle.GetString("listUserForward"));
                }

                lblTitleForwardMessage = view.FindViewById<TextView>(Resource.Id.lblTitleForwardMessage);
                lblMessageBodyForwardMessage = view.FindViewById<TextView>(Resource.Id.lblMessageBodyForwardMessage);
                txtFilterForwardMessage = view.FindViewById<EditText>(Resource.Id.txtFilterForwardMessage);
                lstForwardMessage = view.FindViewById<ListView>(Resource.Id.lstForwardMessage);
                btnSendForwardMsg = view.FindViewById<Button>(Resource.Id.btnSendForwardMsg);
                btnCancelForwardMsg = view.FindViewById<Button>(Resource.Id.btnCancelForwardMsg);

                lblTitleForwardMessage.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                lblMessageBodyForwardMessage.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                txtFilterForwardMessage.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnSendForwardMsg.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                btnCancelForwardMsg.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                lblMessageBodyForwardMessage.Text = MessageBody;

                // The adapter is created only for a non-null list, and both the filter box and row
                // clicks go through it.
                if (listUserForward != null)
                {
                    adapter = new ListUsersForwardAdapter(this.Context, listUserForward);
                    lstForwardMessage.Adapter = adapter;
                }

                lstForwardMessage.ItemClick += LstForwardMessage_ItemClick;
                btnSendForwardMsg.Click += BtnSendForwardMsg_Click;
                btnCancelForwardMsg.Click += BtnCancelForwardMsg_Click;
                txtFilterForwardMessage.TextChanged += TxtFilterForwardMessage_TextChanged;
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D102" + ex.Message, ToastLength.Long).Show();
            }
            return view;
        }

        private void TxtFilterForwardMessage_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Passes the whole current text to the adapter's filter on each change, so the shown
            // rows and their positions change with it.
            adapter.FilterForward.InvokeFilter(e.Text.ToString());
        }

        private void BtnCancelForwardMsg_Click(object sender, EventArgs e)
        {
            if (Dismissed != null)
            {
                Dismissed(this, new DialogForwardMessageEventArgs() { showDialog = false });
            }
            Dismiss();
        }

        private void BtnSendForwardMsg_Click(object sender, EventArgs e)
        {
            // An empty SnCode means either that no row was clicked or that the clicked contact has
            // no SnCode; the else branch tells these apart by FullName.
            if (!string.IsNullOrEmpty(SnCode))
            {
                AppSnMessages snMessage = new AppSnMessages();
                // MxCode is a fixed "MX" on send; the real code comes back through the out MxCode
                // argument of insertMessage.
                snMessage.MxCode = "MX";
                snMessage.ToCode = SnCode;
                // Trailing spaces are cut from the sender code, e.g. "N1  " becomes "N1".
                snMessage.FromCode = NxCode.TrimEnd();
                snMessage.MessageBody = persianTools.convertFromPersian(MessageBody);
                // A single DateTime.Now value is chained into all three DateTime fields, so they
                // are identical; the time string below reads the clock again.
                snMessage.M_RegDate = snMessage.M_HostRegDate = snMessage.HostRegDateTime = DateTime.Now;
                snMessage.S_HostRegDate = snMessage.S_RegDate = ConvertDate.ShamsiDate();
                // HH:mm:ss gives 8 characters, which matches the MaxLength(8) on RegTime and
                // HostRegTime.
                snMessage.HostRegTime = snMessage.RegTime = DateTime.Now.ToString("HH:mm:ss");
                snMessage.Observed = true;
                // Being offline and a failed insert show the same warning toast and leave the
                // dialog open for another try.
                if (api.IsOnline())
                {
                    // A non-empty return from insertMessage counts as success; its out arguments
                    // overwrite MxCode and HostRegDateTime.
                    if (!string.IsNullOrEmpty(api.insertMessage(snMessage, out MxCode, out HostRegDateTime)))
                    {
                        showToastMessage(view.Context, "پیام به " + FullName + " با موفقیت ارسال گردید.", Color.White, Resource.Drawable.ic_lblTitleNew, 13, ToastLength.Long, Resource.Drawable.ic_lblGreenLight);
                        if (Dismissed != null)
                        {
                            Dismissed(this, new DialogForwardMessageEventArgs() { showDialog = false });
                        }
                        // Dispose(true) runs the override below, which dismisses the fragment
                        // found under the DialogForwardMessage tag; if the dialog was shown under
                        // another tag, nothing is dismissed.
                        Dispose(true);
                    }
                    else
                        showToastMessage(view.Context, "ارتباط با سرور قطع می باشد، مجددا اقدام نمایید.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
                }
                else
                    showToastMessage(view.Context, "ارتباط با سرور قطع می باشد، مجددا اقدام نمایید.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
            }
            else
            {
                if (!string.IsNullOrEmpty(FullName))
                    showToastMessage(view.Context, "طرف حساب " + FullName + " در پیام رسان فعال نمی باشد.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
                else
                    showToastMessage(view.Context, "لطفا یک طرف دریافت را انتخاب نمایید.", Color.White, Resource.Drawable.ic_lblWarning, 13, ToastLength.Long, Resource.Drawable.ic_lblRedLight);
            }
        }

        /// <summary>
        /// Both SnCode and FullName are taken from the shown (filtered) list at the clicked position.
        /// </summary>
        private void LstForwardMessage_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            e.View.Selected = true;
            e.View.SetBackgroundResource(Resource.Drawable.ic_lblBorderGray);
            // The row's SnCode may be empty, which the send button reports with a warning naming
            // FullName.
            AppUserForward userForward = adapter[e.Position];
            SnCode = userForward.SnCode;
            FullName = userForward.FullName;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The base disposal runs first, then the tagged fragment lookup; an exception from
                // either is shown as a toast only while view is still set.
                base.Dispose(disposing);
                if (disposing)
                {
                    DialogForwardMessage fragment = (DialogForwardMessage)FragmentManager.FindFragmentByTag("DialogForwardMessage");
                    if (fragment != null)
                        fragment.Dismiss();
                }
            }
            catch (Exception ex)
            {
                if (view != null)
                    Toast.MakeText(view.Context, "Error code : SOR-D107" + ex.Message, ToastLength.Long).Show();
            }
        }

        public override void OnResume()
        {
            // Width fills the screen and height wraps the content; this is reapplied on every
            // resume.
            Dialog.Window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
            base.OnResume();
            // Forces a managed collection, waits for finalizers, then requests a Java collection
            // as well.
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
            // base.Dispose() goes through the Dispose(bool) override, so detaching also attempts
            // the tagged dismiss.
            base.Dispose();
        }

        public override void OnDestroy()
        {
            try
            {
                // Handlers are unhooked and references dropped inside the try, so a failure here
                // cannot skip the collections after it.
                lstForwardMessage.ItemClick -= LstForwardMessage_ItemClick;
                btnSendForwardMsg.Click -= BtnSendForwardMsg_Click;
                btnCancelForwardMsg.Click -= BtnCancelForwardMsg_Click;
                txtFilterForwardMessage.TextChanged -= TxtFilterForwardMessage_TextChanged;
                lstForwardMessage = null;
                lblTitleForwardMessage = null;
                btnSendForwardMsg = btnCancelForwardMsg = null;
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
