/*
 * Reads a logger's stored settings over NFC and shows them read-only on a portrait screen.
 * OnCreate looks up the views and builds a pending intent that points back at this activity.
 * OnResume and OnPause use that intent to turn NFC foreground dispatch on and off, and OnStart
 * shows a prompt dialog when NFC is enabled. A tapped tag arrives in OnNewIntent, which connects,
 * checks the device, picks a read sequence by device type, and then copies fields of the shared
 * dev object into the text boxes. Failures are reported in an alert that cannot be cancelled.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.Util;
using Android.Support.V7.App;
using Android.Graphics;
using Android.Views;

namespace Zalrorex
{
    [Activity(Label = "GeneralInfomation", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class GeneralInfomation : AppCompatActivity
    {
        private ScrollView srView;
        private EditText txtLogertype;
        private EditText txtDescription;
        private EditText txtSerial;
        private EditText txtFirmware;
        private EditText txtSettingtime;
        private EditText txtConfigmode;
        private EditText txtDuration;
        private EditText txtDelay;
        private EditText txtRunmode;
        private EditText txtQuarantine;
        private EditText txtInterval;
        private EditText txtNtcAlarmHigh;
        private EditText txtNtcAlarmLow;
        private EditText txtRtdAlarmHigh;
        private EditText txtRtdAlarmLow;

        private EditText txtLoggerStt;
        private EditText txtUnit;
        private EditText txtStopkey;
        /// <summary>
        /// Built once in setNfcForeground and passed to EnableForegroundDispatch each time the
        /// activity resumes.
        /// </summary>
        private PendingIntent mPendingIntent;
        private Tag tag;
        private NfcAdapter mAdapter;
        /// <summary>
        /// Recreated for every discovered tag, always wrapping the same dev instance.
        /// </summary>
        private NfcCommands nfcCmd;
        private FragmentManager frmManager;

        private LinearLayout lnloQuarantine;
        private LinearLayout llProbe1,llProbe2,llProbe3;
        private LinearLayout lnloRunmode;
        private TextView tvAmbient;

        /// <summary>
        /// One instance lives as long as the activity and is handed to every NfcCommands made in
        /// OnNewIntent; the display code reads its fields, so values from an earlier tap stay on
        /// screen unless a later read replaces them.
        /// </summary>
        private USBDevice dev = new USBDevice();

        private MyDialogFragment dialogFragment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.GeneralInf);
            srView = FindViewById<ScrollView>(Resource.Id.scrollView);

            FindViewById<TextView>(Resource.Id.txtmainActivity).Text = "General Infomation";

            txtLogertype = FindViewById<EditText>(Resource.Id.txtlogertype);
            
            txtDescription = FindViewById<EditText>(Resource.Id.txtdescription);
            
            txtSerial = FindViewById<EditText>(Resource.Id.txtserial);
            
            // Hiding these rows leaves the screen as a read-only view of the settings.
            FindViewById<LinearLayout>(Resource.Id.llEditBox).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.llEditBox2).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.lnloRuningMode).Visibility = ViewStates.Gone;

            lnloQuarantine = FindViewById<LinearLayout>(Resource.Id.lnloQuarantine);
            txtSettingtime = FindViewById<EditText>(Resource.Id.txtsettingtime);
            txtConfigmode = FindViewById<EditText>(Resource.Id.txtconfigmode);
            txtDuration = FindViewById<EditText>(Resource.Id.txtduration);
            txtInterval = FindViewById<EditText>(Resource.Id.txtinterval);
            txtDelay = FindViewById<EditText>(Resource.Id.txtstartDelay);
            txtRunmode = FindViewById<EditText>(Resource.Id.txtrunmode);


            txtQuarantine = FindViewById<EditText>(Resource.Id.txtQuarantine);
            tvAmbient = FindViewById<TextView>(Resource.Id.tv_channelAmbSettings);
            llProbe1 = FindViewById<LinearLayout>(Resource.Id.ll_probeNTC);
            llProbe2 = FindViewById<LinearLayout>(Resource.Id.ll_probeRTD);
            llProbe3 = FindViewById<LinearLayout>(Resource.Id.ll_probeDO);
            txtStopkey= FindViewById<EditText>(Resource.Id.txtstopkey);

            // The NTC and RTD alarm rows share caption views whose text is set here in code.
            FindViewById<TextView>(Resource.Id.tvNTCAlarmHTxt).Text = "High alarm";
            FindViewById<TextView>(Resource.Id.tvNTCAlarmLTxt).Text = "Low alarm";
            FindViewById<TextView>(Resource.Id.tvRTDAlarmHTxt).Text = "High alarm";
            FindViewById<TextView>(Resource.Id.tvRTDAlarmLTxt).Text = "Low alarm";
            txtNtcAlarmHigh = FindViewById<EditText>(Resource.Id.txtntcalarmhigh);
            txtNtcAlarmLow = FindViewById<EditText>(Resource.Id.txtntcalarmlow);
            txtRtdAlarmHigh = FindViewById<EditText>(Resource.Id.txtrtdalarmhigh);
            txtRtdAlarmLow = FindViewById<EditText>(Resource.Id.txtrtdalarmlow);
            
            txtFirmware = FindViewById<EditText>(Resource.Id.txtfirmware);
            
            txtUnit = FindViewById<EditText>(Resource.Id.txtunit);

            txtLoggerStt= FindViewById<EditText>(Resource.Id.txtLoggerstatus);

            // Created once and shown again in OnStart each time the activity starts with NFC
            // enabled.
            dialogFragment = new MyDialogFragment("To Read General Infomation", true);
            dialogFragment.ShowsDialog = true;
            frmManager = FragmentManager;
            // Null on devices without NFC; OnStart, OnResume and OnPause each check for that
            // before using it.
            mAdapter = NfcAdapter.GetDefaultAdapter(this);
            // Must run before OnResume, which hands mPendingIntent to EnableForegroundDispatch.
            setNfcForeground();
            SupportActionBar.Title = "General Information";

        }
        protected override void OnStart()
        {
            base.OnStart();
            // This call runs before IsEnabled is checked. If the device has no NFC, mAdapter is
            // null and checkNFC has already said so.
            NfcCommands.checkNFC(this, mAdapter, this);
            if (mAdapter != null && mAdapter.IsEnabled)
                dialogFragment.Show(frmManager, "GeneralInformation");
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);


            // Only tag-discovered intents start a read; any other intent skips to the display code
            // below, which then shows whatever dev already holds.
            if (NfcAdapter.ActionTagDiscovered.Equals(intent.Action))
            {
                tag = intent.GetParcelableExtra(NfcAdapter.ExtraTag) as Tag;
                nfcCmd = new NfcCommands(tag,dev); 

                try
                {
                    // Each early return here still passes through the finally block, so the
                    // connection is closed, and the views below are left unchanged.
                    if (!nfcCmd.Connect())
                    {
                        ShowErrorSeting("Cannot connect to device!");
                        return;
                    }                        
                    if (!nfcCmd.CheckDevice())
                    {
                        ShowErrorSeting("Check device fail");
                        return;
                    }                        

                    // Device type selects the read sequence: PEXO-48, PEXO-53rh and PEXO-53A use
                    // three setting reads and show the quarantine row; PEXO-55A and PEXO-41P use
                    // one combined read, with quarantine shown only for PEXO-41P; every other type
                    // uses the PEXO-27 read and hides the row.
                    if (dev.deviceType == "PEXO-48" || dev.deviceType == "PEXO-53rh"||dev.deviceType=="PEXO-53A")
                    {
                        lnloQuarantine.Visibility = ViewStates.Visible;
                        nfcCmd.ReadSetting1();
                        nfcCmd.ReadSetting2();
                        nfcCmd.ReadSetting3();
                    }
                    else
                        if (dev.deviceType == "PEXO-55A"||(dev.deviceType=="PEXO-41P"))
                    {
                        nfcCmd.ReadSettingPx55();
                        if (dev.deviceType == "PEXO-41P")
                            lnloQuarantine.Visibility = ViewStates.Visible;
                        else
                            lnloQuarantine.Visibility = ViewStates.Gone;

                    }
                    else
                    {
                        lnloQuarantine.Visibility = ViewStates.Gone;
                        nfcCmd.ReadSettingPexo27();
                    }
                   
                   
                }
                catch (Exception)
                {

                    // Any exception from connecting, checking or reading lands here; the return
                    // skips the display code, and the finally block still closes the connection.
                    ShowErrorSeting("Tag was lost!");
                    return;
                }
                finally
                {
                    // Runs on success, early return and exception alike; nfcCmd cannot be null
                    // here because it is assigned before the try.
                    nfcCmd.Close();
                }

            }

           
            txtLogertype.Text = dev.loggerName;
            txtDescription.Text = dev.description;
            txtSerial.Text = dev.serialNumber;
            txtSettingtime.Text = dev.settingTime.ToString();
            txtStopkey.Text = dev.stopKey;
            // Example: durationDay 2 and durationHour 5 give "2day  5hours".
            txtDuration.Text = dev.durationDay + "day  " + dev.durationHour + "hours";
            txtDelay.Text = dev.startDelay + " minute";
            // Example: intervalHour 1, intervalMin 30 and intervalSec 0 give "1h 30m 0s".
            txtInterval.Text = dev.intervalHour + "h " + dev.intervalMin + "m " + dev.intervalSec + "s" ;
            // Concatenating with the empty string turns the numeric quarantine value into text.
            txtQuarantine.Text = "" + dev.quarantine;            
            txtFirmware.Text = dev.firmwareVersion;
            txtLoggerStt.Text = dev.deviceStt;
            // The unit box takes the first channel's unit, while the alarm lines below append
            // dev.unit instead.
            txtUnit.Text = dev.myChannelInfo[0].channelUnit;
            txtConfigmode.Text = dev.UsageMode;
            txtRunmode.Text = dev.runMode;

            // Channel 0 feeds the NTC alarm rows and channel 1 the RTD rows; both indexes are read
            // for every device type, so myChannelInfo needs at least two entries here.
            if (dev.myChannelInfo[0].hasAlarm == true)
            {
                txtNtcAlarmHigh.Text = dev.myChannelInfo[0].channelHA + "°" + dev.unit;
                txtNtcAlarmLow.Text = dev.myChannelInfo[0].channelLA + "°" + dev.unit;
            }
            else
            {
                txtNtcAlarmHigh.Text = "No alarm limit";
                txtNtcAlarmLow.Text = "No alarm limit";
            }

            if (dev.myChannelInfo[1].hasAlarm == true)
            {
                txtRtdAlarmHigh.Text = dev.myChannelInfo[1].channelHA + "°" + dev.unit;
                txtRtdAlarmLow.Text = dev.myChannelInfo[1].channelLA + "°" + dev.unit;
            }
            else
            {
                txtRtdAlarmHigh.Text = "No alarm limit";
                txtRtdAlarmLow.Text = "No alarm limit";
            }
               
            // A quarantine value of 255 marks a logger with no settings; this block runs after the
            // fields above are filled, so it overwrites them with "Not set", while logger type,
            // description, serial, stop key, firmware, status and config mode keep their read
            // values.
            if (dev.quarantine == 255)
            {                
                    txtUnit.Text = txtRunmode.Text = txtRtdAlarmLow.Text = txtRtdAlarmHigh.Text =
                    txtQuarantine.Text = txtNtcAlarmLow.Text = txtNtcAlarmHigh.Text = txtInterval.Text = txtInterval.Text = txtDuration.Text = txtDelay.Text = txtUnit.Text = "Not set";
                    txtSettingtime.Text = "Not set";
            }
            // These four types hide all three probe sections and relabel the heading as a
            // temperature alarm; every other type shows the probe sections under an ambient alarm
            // heading.
            if ((dev.deviceType == "PEXO-53rh") || (dev.deviceType == "PEXO-55A")||(dev.deviceType=="PEXO-53A")||(dev.deviceType=="PEXO-41P"))
            {
                tvAmbient.Text = "Temperature alarm";
                llProbe1.Visibility = llProbe2.Visibility = llProbe3.Visibility = ViewStates.Gone;
            }
            else
            {
                llProbe1.Visibility = llProbe2.Visibility = llProbe3.Visibility = ViewStates.Visible;
                tvAmbient.Text = "Ambient alarm";
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            // The filter accepts only tag-discovered actions, which is the one action OnNewIntent
            // checks for.
            IntentFilter tagDetected = new IntentFilter(NfcAdapter.ActionTagDiscovered);
            IntentFilter[] filters = new IntentFilter[] { tagDetected };
            if (mAdapter != null)
            {
                // Passing null tech lists means the filter alone decides which tags are routed
                // here while the activity is resumed.
                mAdapter.EnableForegroundDispatch(this, mPendingIntent, filters, null);
            }
        }
        protected override void OnPause()
        {
            base.OnPause();

            if (mAdapter != null)
            {
                // Foreground dispatch has to be turned off before the activity leaves the
                // foreground; OnResume turns it back on.
                mAdapter.DisableForegroundDispatch(this);
            }
        }

        public void setNfcForeground()
        {
            // SingleTop lets a tag intent sent to the activity already on top arrive in
            // OnNewIntent rather than start a second instance.
            Intent intent = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop);
            mPendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
        }

        /// <summary>
        /// Builds an alert titled "Error" that back presses and outside touches cannot dismiss;
        /// only OK closes it, and its handler does nothing else.
        /// </summary>
        private void ShowErrorSeting(string message)
        {

            Android.Support.V7.App.AlertDialog.Builder erroSetting = new Android.Support.V7.App.AlertDialog.Builder(this);
            erroSetting.SetTitle("Error");
            erroSetting.SetMessage(message);
            erroSetting.SetCancelable(false);

            erroSetting.SetPositiveButton("OK", (a, b) =>
            {
                return;
            });

            erroSetting.Show();
        }
        }
}
