/*
 * Lets the user pick one job-distribution entry from a list and optionally type an action
 * description. Two parallel arrays come from the fragment arguments: listBindJobDistCode supplies
 * the visible rows and Listjobdistcode the codes handed back, matched by index. A tap stores the
 * visible text in ConfigHolder.JobDistName, raises Dismissed with the code plus any description,
 * and then calls Dispose. Dispose(true) dismisses the fragment registered under the tag
 * "DialogPopUpJobDist". OnDestroy unhooks the click handler, clears references and forces garbage
 * collection.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AppServices.Holder;
using Android.Graphics;
using static Android.Widget.AdapterView;
using Android.Util;

namespace AppServices.Dialog 
{
    public class DialogPopUpJobDist : DialogFragment
    {
        private ListView lstPopUpJobDist;
        private TextView lblTitlePopUpJobDist;
        private TextView lblMessageBodyPopUpJobDist;
        private EditText txtActionDesPopUpJobDist;
        /// <summary>
        /// Display texts for the list rows; position i here must match position i in
        /// Listjobdistcode.
        /// </summary>
        private String[] listBindJobDistCode;
        private ArrayAdapter<string> adapter;

        private View view;

        /// <summary>
        /// Starts empty but is replaced by the argument array, which may be null when the key is
        /// absent.
        /// </summary>
        private string[] Listjobdistcode = new string[] { };

        private string NxCode = string.Empty;
        private string MessageBody = string.Empty;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // RequestFeature has to happen before the dialog's content is set, which is why it
            // runs first in OnCreateView.
            base.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.Dialog.SetCanceledOnTouchOutside(true);

            view = inflater.Inflate(Resource.Layout.DialogPopUpJobDist, container, false);
            try
            {
                // Expected keys: NxCode, MessageBody, listBindJobDistCode and Listjobdistcode;
                // without arguments the fields keep their empty defaults.
                Bundle bundle = base.Arguments;
                if (bundle != null)
                {
                    NxCode = bundle.GetString("NxCode");
                    MessageBody = bundle.GetString("MessageBody");
                    listBindJobDistCode = bundle.GetStringArray("listBindJobDistCode");
                    Listjobdistcode = bundle.GetStringArray("Listjobdistcode");
                }

                lblTitlePopUpJobDist = view.FindViewById<TextView>(Resource.Id.lblTitlePopUpJobDist);
                lblMessageBodyPopUpJobDist = view.FindViewById<TextView>(Resource.Id.lblMessageBodyPopUpJobDist);
                txtActionDesPopUpJobDist = view.FindViewById<EditText>(Resource.Id.txtActionDesPopUpJobDist);
                lstPopUpJobDist = view.FindViewById<ListView>(Resource.Id.lstPopUpJobDist);

                lblTitlePopUpJobDist.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                lblMessageBodyPopUpJobDist.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");
                txtActionDesPopUpJobDist.Typeface = Typeface.CreateFromAsset(view.Context.Assets, "Font/IRANSANS_BOLD.TTF");

                lblTitlePopUpJobDist.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
                lblMessageBodyPopUpJobDist.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);
                txtActionDesPopUpJobDist.SetTextSize(ComplexUnitType.Sp, ConfigHolder.FontSize != 0 ? ConfigHolder.FontSize : 15);

                lblMessageBodyPopUpJobDist.Text = MessageBody;

                // With no display array the ListView gets no adapter and stays empty, though the
                // click handler is still attached below.
                if (listBindJobDistCode != null)
                {
                    adapter = new ArrayAdapter<string>(view.Context, Resource.Layout.ListViewPopUpTel, listBindJobDistCode);
                    lstPopUpJobDist.Adapter = adapter;
                }

                lstPopUpJobDist.ItemClick += LstPopUpTelNo_ItemClick;
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D102" + ex.Message, ToastLength.Short).Show();
            }
            return view;
        }

        private void LstPopUpTelNo_ItemClick(object sender, ItemClickEventArgs e)
        {
            e.View.Selected = true;
            e.View.SetBackgroundResource(Resource.Drawable.StyleShadowScreenOver);

            // Runs before the subscriber check, so the chosen name is stored in ConfigHolder even
            // when no one listens to Dismissed.
            ConfigHolder.JobDistName = listBindJobDistCode[e.Position];

            if (Dismissed != null)
            {
                // Code "12" with description "urgent" produces "12-urgent"; an empty description
                // produces just "12". Nothing is raised when the code array is null or empty.
                if (Listjobdistcode != null && Listjobdistcode.Length != 0)
                {
                    Dismissed(this, new DialogPopUpJobDistEventArgs() { Text = (Listjobdistcode[e.Position]).ToString() + (!string.IsNullOrEmpty(txtActionDesPopUpJobDist.Text) ? "-" + txtActionDesPopUpJobDist.Text : string.Empty) });
                }
            }
            // Dispose leads to Dispose(true), which is what closes the dialog after a pick.
            Dispose();
        }

        /// <summary>
        /// After the base dispose, a disposing call looks up the fragment by the tag
        /// "DialogPopUpJobDist" and dismisses it, so closing depends on the dialog having been
        /// shown under that tag. Failures are reported as a toast.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    DialogPopUpJobDist fragment = (DialogPopUpJobDist)this.FragmentManager.FindFragmentByTag("DialogPopUpJobDist");
                    if (fragment != null)
                    {
                        fragment.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(view.Context, "Error code : SOR-D105" + ex.Message, ToastLength.Short).Show();
            }
        }

        public override void OnResume()
        {
            // Width fills the screen and height wraps the content, applied on every resume.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            base.OnResume();

            // Forces a managed collection, waits for finalizers, then asks the Java runtime to
            // collect as well.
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
                // Unhooking the handler and nulling views and the event drops references from the
                // view tree back to this fragment. Any exception here is swallowed.
                lstPopUpJobDist.ItemClick -= LstPopUpTelNo_ItemClick;
                lstPopUpJobDist = null;
                lblTitlePopUpJobDist = null;
                adapter = null;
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
        /// Subscribers receive the chosen code in Text; OnDestroy sets it to null, so handlers must
        /// be attached again for each new dialog.
        /// </summary>
        public event DialogPopUpJobDistEventHandler Dismissed;
    }

    #region Event Handler
    /// <summary>
    /// Signature for Dismissed; sender is the dialog itself.
    /// </summary>
    public delegate void DialogPopUpJobDistEventHandler(object sender, DialogPopUpJobDistEventArgs e);

    /// <summary>
    /// Event data holding a single Text string.
    /// </summary>
    public class DialogPopUpTelNoEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
    #endregion
}
