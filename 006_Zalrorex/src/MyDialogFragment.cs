/*
 * Shows a wait dialog built from the waithingNFCDialog layout, with a cancel button and the
 * caller's title. Touches outside the dialog do not close it, and it dismisses itself when paused.
 * The cancel button clears SettingNFCActivity.btnNameClick and, when requested, finishes the host
 * activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Zalrorex
{
    class MyDialogFragment : DialogFragment
    {
        public string title { get; set; }
        public Button btnCancel;
      

        /// <summary>
        /// Set only through the two-argument constructor; false otherwise.
        /// </summary>
        private bool finishActivity;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.waithingNFCDialog, container, true);
            btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            // title must be assigned before the view is created; the parameterless constructor
            // leaves it null.
            Dialog.SetTitle(title);
            btnCancel.Click += BtnCancel_Click;
            Dialog.SetCanceledOnTouchOutside(false);

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Dismissing on pause means the dialog is gone when the user returns.
            Dismiss();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {

            Dismiss();
            // Whether the activity is finished is decided by the flag from the two-argument
            // constructor.
            if (finishActivity)
            {
                this.Activity.Finish();
            }
            SettingNFCActivity.btnNameClick = "";
        }

        public MyDialogFragment()
        {

        }
        public MyDialogFragment(string title)
        {
            this.title = title;
           
        }
        public MyDialogFragment(string title,bool finishActi)
        {
            this.title = title;
            this.finishActivity = finishActi;

        }

        /// <summary>
        /// Runs when the dialog is cancelled, for example with the back key, and finishes the
        /// activity whatever finishActivity holds.
        /// </summary>
        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
        
            this.Activity.Finish();
        }

    }
}
