/*
 * Hosts the read screen: it prompts the user with a dialog, receives the tapped NFC tag through
 * foreground dispatch and starts a ReadData task on it with its progress bar and text view.
 * Dispatch is enabled in OnResume and disabled in OnPause using the PendingIntent built in
 * OnCreate, and a Canceled result from the graph screen closes this activity.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.Content;
using Android.Runtime;
using V7AlertDialog = Android.Support.V7.App.AlertDialog;
using Android.Support.V7.App;
using Android.Views;

namespace Zalrorex
{
    [Activity(Label = "Read Data",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ReadNFCActivity : AppCompatActivity
    {
        private FragmentManager fm;
        private MyDialogFragment dialogfm;
        private PendingIntent mPendingIntent;
        private Tag tag;
        private NfcAdapter mAdapter;
        private ReadData rData;
        private ProgressBar proBar;
        private TextView tvProgess;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var status = this.Intent.Extras;
            SetContentView(Resource.Layout.readnfc);
            proBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            dialogfm = new MyDialogFragment("To Read Data",true);
            dialogfm.ShowsDialog = true;
            tvProgess = FindViewById<TextView>(Resource.Id.textViewProcess);
            // mAdapter is null on a device without NFC, and the later null checks then skip
            // dispatch and the prompt.
            mAdapter = NfcAdapter.GetDefaultAdapter(this);
            setNfcForeground();
            fm = FragmentManager;
        }
        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode.Equals(Result.Canceled))//neu back lai tu trang graph de read lai
            {
                Finish();
            }
        }
        protected override void OnStart()
        {
            base.OnStart();

            // The prompt dialog is shown on each start, but only when an adapter exists and NFC is
            // switched on.
            NfcCommands.checkNFC(this, mAdapter, this);
            if (mAdapter != null && mAdapter.IsEnabled)
            {
                
                dialogfm.Show(fm, "Read Data");
            }
        }


        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
          
            // Only tag-discovered intents are handled; the prompt is dismissed before the tag
            // check, and a null tag gives a toast instead of a read.
            if (NfcAdapter.ActionTagDiscovered.Equals(intent.Action))
            {
                tag = intent.GetParcelableExtra(NfcAdapter.ExtraTag) as Tag;
                dialogfm.Dismiss();
                if (tag != null)
                {
                    // A new ReadData is created for each tag and executed once, since an AsyncTask
                    // instance can run only once.
                    rData = new ReadData(this, tag,proBar,tvProgess);
                    rData.Execute();
                }
                else
                    Toast.MakeText(this, "Tag was lost!", ToastLength.Long).Show();
            }

        }
        protected override void OnPause()
        {
            base.OnPause();
            if (mAdapter != null)
            {
                mAdapter.DisableForegroundDispatch(this);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The filter matches only ActionTagDiscovered, so tags of any technology reach
            // OnNewIntent.
            IntentFilter ndef = new IntentFilter(NfcAdapter.ActionTagDiscovered);
            IntentFilter[] filters = new IntentFilter[] { ndef };
            if (mAdapter != null)
            {
                // Foreground dispatch stays on only while the activity is resumed and is turned
                // off again in OnPause.
                mAdapter.EnableForegroundDispatch(this, mPendingIntent, filters, null);
            }
        }

        public void setNfcForeground()
        {
            // SingleTop makes the dispatched tag arrive in OnNewIntent of this running instance
            // instead of starting a new activity.
            Intent intent = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop);
            mPendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
        }
        private void ShowDialog(string message)
        {
            // Unlike ReadData's dialog, OK here only closes the dialog.
            new V7AlertDialog.Builder(this)
            .SetTitle("Error")
            .SetMessage(message)
            .SetNegativeButton("OK", (a, b) => { })
            .SetCancelable(true)
            .Show();
        }
    }
}
