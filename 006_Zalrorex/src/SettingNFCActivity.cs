/*
 * Reads a data logger's configuration over NFC, lets the user edit it, and then writes it back or
 * stops logging. Button clicks only set the static btnNameClick mode and show a prompt. The real
 * work happens in OnNewIntent when foreground dispatch delivers a tapped tag, and that method
 * branches on the mode. A read runs NfcCommands routines that fill the shared dev object, and
 * FillData then copies dev into the controls. A write packs the controls into 64-byte blocks whose
 * layout depends on dev.deviceType, sends each block and checks the reply read back. Duration and
 * interval fields recompute each other from dev.maxDataDevice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;


using Android.App;

using Android.OS;

using Android.Widget;
using Android.Nfc;
using System.Timers;
using Android.Content;
using System.Xml;
using System.Timers;
using Android.Text;
using System.Threading.Tasks;
using System.Threading;
using Android.Runtime;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Views;

namespace Zalrorex
{
    /// <summary>
    /// Portrait-only activity. Every control is looked up once in OnCreate and kept in a field, so
    /// every later handler assumes OnCreate has already run.
    /// </summary>
    [Activity(Label = "Setting",ScreenOrientation =Android.Content.PM.ScreenOrientation.Portrait)]
    public class SettingNFCActivity : AppCompatActivity
    {
        #region UI
        /// <summary>
        /// Text fields that are parsed only at write time. Most of them get their InputFilterMinMax
        /// bounds in OnCreate. The alarm fields get their bounds from the unit handlers and
        /// FillData instead, because those limits depend on both the unit and the logger model.
        /// </summary>
        EditText txtLogerType, txtDuraDay, txtDuraHour, txtInterHour, txtInterMin, txtInterSec, txtDescription, txtQuarantine;
        Spinner spnTimzone, spnDelay;
        RadioGroup rdgUnit, rdgStopkey, rdgContinous;
        RadioButton rdbDegC, rdbDegF, rdbNoContinueM, rdbNoStopKey;
        CheckBox ckbNtc, ckbRtd;
        EditText txtHighNtc, txtLowNtc, txtHighProbe, txtLowProbe;
        Button btnWrite, btnStop,btnRead;
        TextView tvStatus, tvUnitNtc1, tvUnitNtc2, tvUnitRtd1, tvUnitRtd2,tvAbientAlarm;
        /// <summary>
        /// These layouts also act as state. BtnWrite_Click reads the visibility of lnloQuarantine,
        /// lnloDelay27 and lnlHumid3, and WriteSetting2 reads lnlHumid1, to decide which fields to
        /// validate and which bytes to encode. Changing the visibility logic in FillData therefore
        /// changes what gets written.
        /// </summary>
        LinearLayout lnlHumid1, lnlHumid2, lnlHumid3, lnloContiniu, lnloDelay27, lnloDelay48, lnloQuarantine,lnlTemp14;
        TextView tvHighTem;
        EditText txtDelayDay, txtDelayHour, txtDelayMin;
        TextView tvHighHum;
        /// <summary>
        /// Each flag records which group the user edited last. setInterval runs only while
        /// changingDuration is set and clears changingInterval; setDuration does the reverse.
        /// Together with the HasFocus checks in the text handlers, this keeps one recomputation
        /// from setting off the opposite one.
        /// </summary>
        bool changingDuration, changingInterval;
        #endregion
        /// <summary>
        /// Current tap mode: "read", "stop", "write" or empty. OnNewIntent does nothing with a tag
        /// while the mode is empty. The field is static, so every instance of this activity shares
        /// it.
        /// </summary>
        public static string btnNameClick { get; set; }
        /// <summary>
        /// All numeric parsing uses en-US rules, so "." is the only decimal separator.
        /// BtnWrite_Click rewrites commas to dots in the alarm fields before any parsing happens.
        /// </summary>
        static CultureInfo enuCulture = CultureInfo.GetCultureInfo("en-US");
        PendingIntent mPendingIntent;
        /// <summary>
        /// Tag from the most recent discovery intent. OnNewIntent builds a new NfcCommands around
        /// it on every tap.
        /// </summary>
        Tag tag;
        /// <summary>
        /// Shared with every NfcCommands instance. The read routines fill it, and CheckDevice
        /// refreshes deviceType and deviceStt, which almost every branch below tests.
        /// </summary>
        USBDevice dev = new USBDevice();
        /// <summary>
        /// Static list that OnCreate clears and rebuilds. A spinner position is used directly as an
        /// index into this list.
        /// </summary>
        static List<MyTimeZone> ListTimeZone = new List<MyTimeZone>();
        /// <summary>
        /// Used as a scratch entry while the XML is parsed. After parsing it holds an empty
        /// MyTimeZone until SpnTimzone_ItemSelected replaces it with the chosen entry, whose
        /// TimeZoneID and Type list the write methods read.
        /// </summary>
        MyTimeZone timzone = new MyTimeZone();
        NfcAdapter mAdapter;
        NfcCommands nfcCmd;
        MyDialogFragment dialogFragment;
        /// <summary>
        /// Progress dialog. ShowNotifi replaces it each time it is called, so dismissing it always
        /// acts on the most recent one.
        /// </summary>
        ProgressDialog pd;
        private DateTime now;
        ScrollView scrollViewSetting;
        private ProgressDialog progressBar;
        /// <summary>
        /// Scratch values, reused by BtnWrite_Click for every range check.
        /// </summary>
        double max, min;
        /// <summary>
        /// deviceType recorded by the last FillData. Stop and write compare it with the freshly
        /// checked type and insist on a new read if the two differ.
        /// </summary>
        string oldDevice;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Order matters here. setNfcForeground must build mPendingIntent before OnResume
            // enables dispatch, and the mode starts as "read" so the first tap loads the current
            // settings.
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.SettingNFC_layout);
            SetTheme(0);
            this.Window.SetSoftInputMode(Android.Views.SoftInput.StateAlwaysHidden);
            btnNameClick = "read";
            // Created here but shown in OnStart, once NFC is known to be enabled.
            dialogFragment = new MyDialogFragment("To Read current setting", true);
            dialogFragment.ShowsDialog = true;
            pd = new ProgressDialog(this);
            pd.SetCancelable(false);
            pd.SetCanceledOnTouchOutside(false);
            
            mAdapter = NfcAdapter.GetDefaultAdapter(this);
            setNfcForeground();

            //Line7
            scrollViewSetting = FindViewById<ScrollView>(Resource.Id.scrollView1);
            //Line 5
            txtLogerType = FindViewById<EditText>(Resource.Id.EdtStatus);
            //Line 6
            //FILL DATA
            txtDescription = FindViewById<EditText>(Resource.Id.edtDescription);

            //Line 8
            spnTimzone = FindViewById<Spinner>(Resource.Id.spnTimeZone);

            //Line 9
            rdgUnit = FindViewById<RadioGroup>(Resource.Id.rdgUnit);
            rdbDegC = FindViewById<RadioButton>(Resource.Id.rdbDegC);
            rdbDegF = FindViewById<RadioButton>(Resource.Id.rdbDegF);


            // Line 12
            rdbNoContinueM = FindViewById<RadioButton>(Resource.Id.rdbNoContinueM);
            rdbNoStopKey = FindViewById<RadioButton>(Resource.Id.rdoNoStopKey);
            //Line 11
            rdgStopkey = FindViewById<RadioGroup>(Resource.Id.rdgStopkey);

            //Line 13
            rdgContinous = FindViewById<RadioGroup>(Resource.Id.rdgContinos);

            //Line 14
            //FILL DATA
            spnDelay = FindViewById<Spinner>(Resource.Id.spnDelay);

            //Line15
            txtQuarantine = FindViewById<EditText>(Resource.Id.txtQuarantine);
            // Quarantine accepts 0 to 99. SetFilters replaces any filters set earlier, so this is
            // the field's only filter.
            txtQuarantine.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "99") });

            //Line 18
            txtDuraDay = FindViewById<EditText>(Resource.Id.edtDuraDay);
            // Duration days are bounded to 0..365 and duration hours, on the next line, to 0..59.
            txtDuraDay.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "365") });
            txtDuraHour = FindViewById<EditText>(Resource.Id.edtDuraHour);
            txtDuraHour.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "59") });

            //Line 19
            txtInterHour = FindViewById<EditText>(Resource.Id.edtInterHour);
            // Each interval part, hours, minutes and seconds, is bounded to 0..59.
            txtInterHour.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "59") });
            txtInterMin = FindViewById<EditText>(Resource.Id.edtInterMin);
            txtInterMin.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "59") });
            txtInterSec = FindViewById<EditText>(Resource.Id.edtInterSec);
            txtInterSec.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("0", "59") });

            //line 20
            ckbNtc = FindViewById<CheckBox>(Resource.Id.ckbTemp);
            txtHighNtc = FindViewById<EditText>(Resource.Id.edtMaxTemp);

            txtLowNtc = FindViewById<EditText>(Resource.Id.edtMinTemp);

            //Line 21
            ckbRtd = FindViewById<CheckBox>(Resource.Id.ckbHumid);
            txtHighProbe = FindViewById<EditText>(Resource.Id.edtMaxHumi);

            txtLowProbe = FindViewById<EditText>(Resource.Id.edtMinHumi);


            //line last
            btnWrite = FindViewById<Button>(Resource.Id.btnWrite);
            btnStop = FindViewById<Button>(Resource.Id.btnStop);

            btnRead = FindViewById<Button>(Resource.Id.btnRead);
            tvUnitNtc1 = FindViewById<TextView>(Resource.Id.tvUnitTemp);
            tvUnitNtc2 = FindViewById<TextView>(Resource.Id.tvUnitTemp2);
            tvUnitRtd1 = FindViewById<TextView>(Resource.Id.tvUnitHumi);
            tvUnitRtd2 = FindViewById<TextView>(Resource.Id.tvUnitHumi2);

            tvStatus = FindViewById<TextView>(Resource.Id.tvStatus);
            tvAbientAlarm = FindViewById<TextView>(Resource.Id.tvAmbient);
            lnlTemp14 = FindViewById<LinearLayout>(Resource.Id.lnltemp14);
            tvHighTem = FindViewById<TextView>(Resource.Id.tvHighTem);
            lnlHumid1 = FindViewById<LinearLayout>(Resource.Id.lnlHumi1);
            lnlHumid2 = FindViewById<LinearLayout>(Resource.Id.lnlHumi2);
            lnlHumid3 = FindViewById<LinearLayout>(Resource.Id.lnlHumi3);
            tvHighHum = FindViewById<TextView>(Resource.Id.tvHighHum);

            lnloDelay48 = FindViewById<LinearLayout>(Resource.Id.lnlDelay48);
            lnloDelay27 = FindViewById<LinearLayout>(Resource.Id.lnlDelay27);
            txtDelayDay = FindViewById<EditText>(Resource.Id.txtDelayDay);
            txtDelayHour = FindViewById<EditText>(Resource.Id.txtDelayHour);
            txtDelayMin = FindViewById<EditText>(Resource.Id.txtDelayMin);

            lnloQuarantine = FindViewById<LinearLayout>(Resource.Id.lnlQuarantine);
            lnloContiniu = FindViewById<LinearLayout>(Resource.Id.lnlContinuos);

            // Clearing the list is needed because it is static. Without it, recreating the
            // activity would append a second copy of every zone.
            ListTimeZone.Clear();
            // Walks windowsZones.xml from the assets node by node. Each comment node starts a new
            // zone entry, and attribute-bearing mapZone elements fill in the entry created last.
            using (XmlReader reader = XmlReader.Create(Assets.Open("windowsZones.xml")))
            {

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        // The comment text becomes the display name. The finished entry is added
                        // to the list, and a fresh scratch object is made for the next group.
                        case XmlNodeType.Comment:
                            timzone.DispalayName = reader.Value;
                            ListTimeZone.Add(timzone);
                            timzone = new MyTimeZone();
                            break;
                        case XmlNodeType.Element:
                            break;
                    }
                    // mapZone data attaches to ListTimeZone[Count - 1], so the file must open each
                    // group with a comment. Each mapZone overwrites TimeZoneID with its "other"
                    // attribute, so the last one wins, and appends its "type" attribute, so
                    // Type[0] and Type[1] are the first two types seen.
                    if (reader.HasAttributes)
                    {
                        switch (reader.Name)
                        {
                            case "mapZone":
                                ListTimeZone[ListTimeZone.Count - 1].TimeZoneID = reader.GetAttribute("other");
                                ListTimeZone[ListTimeZone.Count - 1].Type.Add(reader.GetAttribute("type"));
                                break;
                        }
                    }
                } 
            }

            // ArrayAdapter shows each MyTimeZone through its ToString. The spinner order is the
            // list order, which SpnTimzone_ItemSelected and FillData rely on.
            ArrayAdapter adapterTimzone = new ArrayAdapter<MyTimeZone>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, ListTimeZone);
            adapterTimzone.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spnTimzone.Adapter = adapterTimzone;
            spnTimzone.ItemSelected += SpnTimzone_ItemSelected;

            // Items come from the delay_array resource. Their text is reused as data:
            // Writesetting1 parses it as a byte, the Px55A and Px41P methods switch on it, and
            // FillData matches dev.startDelay against it.
            ArrayAdapter adapterDelay = ArrayAdapter.CreateFromResource(this, Resource.Array.delay_array, Android.Resource.Layout.SimpleSpinnerItem);
            adapterDelay.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spnDelay.Adapter = adapterDelay;

            // In these checkboxes, checked means the alarm is off. The handlers hide the alarm
            // fields, and the write methods then send a fixed value instead of the typed limits.
            ckbNtc.CheckedChange += CkbTemp_CheckedChange;
            ckbRtd.CheckedChange += CkbHumid_CheckedChange;

            //Button
            btnStop.Click += BtnStop_Click;
            btnWrite.Click += BtnWrite_Click;
            btnRead.Click += BtnRead_Click;

            // Duration and interval fields drive each other through setInterval and setDuration,
            // using dev.maxDataDevice as the sample capacity.
            txtDuraDay.AfterTextChanged += TxtDuraDay_AfterTextChanged;
            txtDuraHour.AfterTextChanged += TxtDuraHour_AfterTextChanged;
            txtInterHour.AfterTextChanged += TxtInterHour_AfterTextChanged;
            txtInterMin.AfterTextChanged += TxtInterMin_AfterTextChanged;
            txtInterSec.AfterTextChanged += TxtInterSec_AfterTextChanged;

            // Both radio buttons are subscribed, so one unit change fires both handlers. They
            // apply identical limits, so the result does not depend on which one runs last.
            rdbDegC.CheckedChange += RdbDegC_CheckedChange;
            rdbDegF.CheckedChange += RdbDegF_CheckedChange;

            // Writes BCD diagnostics to the console. Number2Bcd("56") gives (5 << 4) + 6 = 86,
            // which is 0x56.
            System.Console.WriteLine(mFunction.Bcd2Number(0x56));
            System.Console.WriteLine((int)Number2Bcd("56"));
            System.Console.WriteLine();
        }




        /// <summary>
        /// Fires when the Fahrenheit button changes. Unchecked means Celsius is now selected, so
        /// the Celsius labels and limits are applied here.
        /// </summary>
        private void RdbDegF_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (!e.IsChecked)
            {
                tvUnitNtc1.Text = "deg C";
                tvUnitNtc2.Text = "deg C";
                tvUnitRtd1.Text = "deg C";
                tvUnitRtd2.Text = "deg C";
                // The ambient alarm range depends on the model. For PEXO-55A and PEXO-41P it is
                // -35..50 °C or -31..122 °F; for every other model it is -29..72 °C or -20..161
                // °F.
                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                }
                // Probe ranges exist only for the three probe models. For any other deviceType the
                // probe fields keep whatever filters they already had.
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                }
            }
            else
            {

                tvUnitNtc2.Text = "deg F";
                tvUnitNtc1.Text = "deg F";
                tvUnitRtd1.Text = "deg F";
                tvUnitRtd2.Text = "deg F";
                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                }
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                }
            }

        }

        /// <summary>
        /// Mirror of RdbDegF_CheckedChange, keyed on the Celsius button. Checked applies the
        /// Celsius limits and unchecked applies the Fahrenheit ones, with the same per-model
        /// numbers.
        /// </summary>
        private void RdbDegC_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                tvUnitNtc1.Text = "deg C";
                tvUnitNtc2.Text = "deg C";
                tvUnitRtd1.Text = "deg C";
                tvUnitRtd2.Text = "deg C";
                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                }
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                }
            }
            else
            {
                tvUnitNtc2.Text = "deg F";
                tvUnitNtc1.Text = "deg F";
                tvUnitRtd1.Text = "deg F";
                tvUnitRtd2.Text = "deg F";
                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                }
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                }
            }
        }

        /// <summary>
        /// Only arms read mode and shows the prompt. The logger is actually read when the user taps
        /// it and OnNewIntent takes the "read" branch.
        /// </summary>
        private void BtnRead_Click(object sender, EventArgs e)
        {
            btnNameClick = "read";
            dialogFragment = new MyDialogFragment("To Read setting");
            dialogFragment.Show(FragmentManager, "read");
        }

        /// <summary>
        /// Positions match ListTimeZone indices because the adapter was built from that list.
        /// </summary>
        void SpnTimzone_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            timzone = ListTimeZone[e.Position];
        }

        /// <summary>
        /// Copies dev into the controls after a successful read, and always runs on the UI thread.
        /// It records oldDevice so later stop and write taps can detect that a different logger was
        /// tapped. It finally clears the mode, so further taps are ignored until a button is
        /// pressed.
        /// </summary>
        void FillData()
        {
            txtLogerType.Text = dev.loggerName;
            oldDevice = dev.deviceType;

            txtDescription.Text = dev.description;

            //show Unit:
            if (dev.myChannelInfo[0].channelUnit == "Celsius")
            {
                // Checking the radio button fires the unit handlers, which set filters using the
                // dev.deviceType that was just read. The explicit filter block further down then
                // sets them again from dev.unit.
                rdgUnit.Check(Resource.Id.rdbDegC);
            }
            else
            {
                rdgUnit.Check(Resource.Id.rdbDegF);
            }

            if (dev.stopKey == "Yes")
            {
                rdgStopkey.Check(Resource.Id.rdoYesStopKey);
            }
            else
            {
                rdgStopkey.Check(Resource.Id.rdoNoStopKey);
            }

            if (dev.runMode == "Continuous")
            {
                rdgContinous.Check(Resource.Id.rdbContinuM);
            }
            else
            {
                rdgContinous.Check(Resource.Id.rdbNoContinueM);
            }
            lnloContiniu.Visibility = ViewStates.Visible;


            // The 27-series loggers store the delay in minutes, which is split into day, hour and
            // minute fields. For example, 1530 gives day 1530 / 1440 = 1, hour (1530 - 1440) / 60
            // = 1, and minute 30, shown as "01", "01", "30".
            if (dev.deviceType == "27RTDRF" || dev.deviceType == "27LN2RF")
            {
                lnloDelay27.Visibility = ViewStates.Visible;
                lnloDelay48.Visibility = ViewStates.Gone;
                lnloQuarantine.Visibility = ViewStates.Gone;


                int day = dev.startDelay / 1440;
                int hour = (dev.startDelay - day * 1440) / 60;
                int min = dev.startDelay - day * 1440 - hour * 60;
                txtDelayDay.Text = day.ToString("00");
                txtDelayHour.Text = hour.ToString("00");
                txtDelayMin.Text = min.ToString("00");
            }
            else
            {
                // The other models pick the spinner entry whose text equals the delay number. If
                // no entry matches, the selection is left unchanged.
                SpnSelectValue(spnDelay, dev.startDelay.ToString());
                lnloDelay48.Visibility = ViewStates.Visible;
                lnloDelay27.Visibility = ViewStates.Gone;
                lnloQuarantine.Visibility = ViewStates.Visible;
                // PEXO-55A hides both the quarantine and the continuous-mode rows. PEXO-41P hides
                // only continuous mode. Every other non-27 model shows both rows.
                if (dev.deviceType == "PEXO-55A")
                {
                    lnloQuarantine.Visibility = ViewStates.Gone;
                    lnloContiniu.Visibility = ViewStates.Gone;
                }
                else if (dev.deviceType == "PEXO-41P")
                {
                    lnloContiniu.Visibility = ViewStates.Gone;
                    lnloQuarantine.Visibility = ViewStates.Visible;
                }
            }

            // Sets the alarm limits from dev.unit, which is a different field from the channelUnit
            // used for the radio button above. Filters end up matching dev.unit even if the two
            // fields disagree.
            if (dev.unit == "C")
            {
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "380") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "70") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-200", "80") });
                }

                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-35", "50") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-29", "72") });
                }
            }
            else
            {
                if (dev.deviceType == "27RTDRF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "716") });
                }
                else if (dev.deviceType == "27LN2RF")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "158") });
                }
                else if (dev.deviceType == "PEXO-48")
                {
                    txtLowProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                    txtHighProbe.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-328", "176") });
                }

                if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-31", "122") });
                }
                else
                {
                    txtHighNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                    txtLowNtc.SetFilters(new Android.Text.IInputFilter[] { new InputFilterMinMax("-20", "161") });
                }
            }

            txtQuarantine.Text = dev.quarantine.ToString();
            txtDuraDay.Text = dev.durationDay.ToString();
            txtDuraHour.Text = dev.durationHour.ToString();
            txtInterHour.Text = dev.intervalHour.ToString();
            txtInterMin.Text = dev.intervalMin.ToString();
            txtInterSec.Text = dev.intervalSec.ToString();
            // A channel that has an alarm shows the checkbox unchecked, with its stored high and
            // low limits. A channel without one shows it checked and hides the fields.
            if (dev.myChannelInfo[0].hasAlarm)
            {
                ckbNtc.Checked = false;
                txtHighNtc.Text = dev.myChannelInfo[0].channelHA.ToString();
                txtLowNtc.Text = dev.myChannelInfo[0].channelLA.ToString();
            }
            else
            {
                ckbNtc.Checked = true;
                VisibleAlarmTemp(ViewStates.Gone);
            }
            // These four models have only one channel. The probe rows are hidden and
            // myChannelInfo[1] is never read for them; the other models fill the second channel
            // from index 1.
            if (dev.deviceType == "PEXO-53rh" || dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-53A" || dev.deviceType == "PEXO-41P")
            {
                VisibleProbeAlarm(true);
            }
            else
            {
                VisibleProbeAlarm(false);

                if (dev.myChannelInfo[1].hasAlarm)
                {
                    ckbRtd.Checked = false;
                    txtHighProbe.Text = dev.myChannelInfo[1].channelHA.ToString();
                    txtLowProbe.Text = dev.myChannelInfo[1].channelLA.ToString();
                    VisibleAlarmHumid(ViewStates.Visible);
                }
                else
                {
                    ckbRtd.Checked = true;
                    VisibleAlarmHumid(ViewStates.Gone);
                }
            }
            // Selects the first zone whose TimeZoneID contains the logger's ID. If none contains
            // it, the spinner keeps its current selection.
            for (int i = 0; i < ListTimeZone.Count; i++)
            {
                if (ListTimeZone[i].TimeZoneID.Contains(dev.timezoneID))
                {
                    spnTimzone.SetSelection(i);
                    break;
                }
            }
            // Stop is offered only while the status string shows the logger running.
            if (dev.deviceStt == "pexo_run" || dev.deviceStt == "Measurem")
            {
                btnStop.Visibility = ViewStates.Visible;
            }
            else
            {
                btnStop.Visibility = ViewStates.Gone;
            }
            // A quarantine value of 255 makes the form fall back to the defaults in ClearSC. Those
            // defaults overwrite the values loaded just above.
            if (dev.quarantine == 255)
            {
                ClearSC();
            }
            btnWrite.Visibility = ViewStates.Visible;
            tvStatus.Text = "Logger status: " + dev.deviceStt;
            btnNameClick = "";
        }
        protected override void OnStart()
        {
            // checkNFC runs first. The read prompt appears only when the adapter exists and is
            // enabled, so with NFC off no read is suggested.
            base.OnStart();

            NfcCommands.checkNFC(this, mAdapter, this);

            if (mAdapter != null && mAdapter.IsEnabled)
            {
                dialogFragment.Show(FragmentManager, "Setting");
            }
        }

        /// <summary>
        /// With foreground dispatch on, every tag discovery arrives here. Reading runs entirely on
        /// a worker thread. Stop and write first check the tag synchronously on the UI thread, then
        /// do the work on a worker thread.
        /// </summary>
        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            // A new tag was detected!

            if (NfcAdapter.ActionTagDiscovered.Equals(intent.Action))
            {
                tag = intent.GetParcelableExtra(NfcAdapter.ExtraTag) as Tag;
                // A fresh NfcCommands is built for each tap around the new tag and the shared dev,
                // so results from earlier taps never carry over a connection.
                nfcCmd = new NfcCommands(tag, dev);
                #region read
                if (btnNameClick == "read")
                {
                    ShowNotifi("Read current setting...");
                    // The worker sleeps 200 ms before connecting. Every exit goes through the
                    // finally block, which dismisses the progress dialog and closes the
                    // connection.
                    new Thread(() =>
                    {
                        Thread.Sleep(200);
                        try
                        {
                            if (nfcCmd.Connect())
                            {
                                if (nfcCmd.CheckDevice())
                                {
                                    // The read routine depends on the model that CheckDevice just
                                    // stored in dev. Three models use three separate reads, 55A
                                    // and 41P share one routine, and everything else uses the
                                    // 27-series read.
                                    if (dev.deviceType == "PEXO-48" || dev.deviceType == "PEXO-53rh"
                                        || dev.deviceType == "PEXO-53A")
                                    {

                                        nfcCmd.ReadSetting1();
                                        nfcCmd.ReadSetting2();
                                        nfcCmd.ReadSetting3();
                                    }
                                    else if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                                    {
                                        nfcCmd.ReadSettingPx55();
                                    }
                                    else
                                    {
                                        nfcCmd.ReadSettingPexo27();
                                    }

                                    // FillData touches views, so it is posted to the UI thread
                                    // rather than run on the worker.
                                    RunOnUiThread(() =>
                                    {
                                       
                                        FillData();
                                    });
                                }
                                else
                                {
                                    // The mode is cleared so stray taps do nothing.
                                    // ShowErrorSeting2 puts "read" back only when the user presses
                                    // OK, which then re-shows the prompt.
                                    btnNameClick = "";
                                    ShowErrorSeting2("Check device fail", "read");
                                }
                            }
                            else
                            {
                                btnNameClick = "";
                                ShowErrorSeting2("Cannot connect to device!", "read");
                            }
                        }
                        catch
                        {
                            btnNameClick = "";
                            ShowErrorSeting2("Tag was lost!", "read");
                        }
                        finally
                        {
                            pd.Dismiss();
                            nfcCmd.Close();
                        }
                    }).Start();
                }
                #endregion
                else if (btnNameClick == "stop")
                {
                    #region Stop
                    // Stop pre-check: connect, identify the logger and confirm it is the same
                    // model that was last read. The connection is always closed in finally, even
                    // on the early returns, so the worker below reconnects on its own.
                    ShowNotifi("Stopping....");
                    dialogFragment.Dismiss();
                    try
                    {
                        if (nfcCmd.Connect())
                        {
                            if (nfcCmd.CheckDevice())
                            {
                                // A different deviceType means a different logger is on the
                                // reader. Stopping is refused and the mode switches to "read", so
                                // the next tap reloads the settings.
                                if (oldDevice != dev.deviceType)
                                {
                                    ShowErrorSeting("Logger has changed, Please Read setting first");
                                    btnNameClick = "read";
                                    pd.Dismiss();
                                    return;
                                }
                            }
                            else
                            {
                                ShowErrorSeting2("Cannot check device", "stop");
                                pd.Dismiss();
                                return;
                            }
                        }
                        else
                        {
                            ShowErrorSeting2("Cannot connect to logger", "stop");
                            pd.Dismiss();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        ShowErrorSeting2("Tag was lost", "stop");
                        pd.Dismiss();
                        return;
                    }
                    finally
                    {
                        nfcCmd.Close();
                    }

                    // The stop command depends on the model. After it is sent, the worker waits
                    // 300 ms and runs CheckDevice again so that dev.deviceStt reflects the
                    // logger's new state.
                    new Thread(() =>
                    {
                        try
                        {
                            Thread.Sleep(100);
                            if (nfcCmd.Connect())
                            {
                                if (dev.deviceType == "27LN2RF" || dev.deviceType == "27RTDRF")
                                {
                                    Thread.Sleep(100);
                                    nfcCmd.StopLogger27();
                                }
                                else
                                {
                                    Thread.Sleep(50);
                                    nfcCmd.StopLogging();
                                }
                                Thread.Sleep(300);
                                nfcCmd.CheckDevice();
                                RunOnUiThread(() =>
                                {
                                    // Only these two status strings count as stopped. Any other
                                    // status asks the user to tap again, but the mode stays
                                    // "stop", so a second tap retries.
                                    if (dev.deviceStt == "pexostop" || dev.deviceStt == "Ready Rd")
                                    {
                                        tvStatus.Text = "Logger has stopped!";
                                    }
                                    else
                                    {
                                        tvStatus.Text = "Stop fail, please tap again!";
                                    }
                                });
                            }
                            else
                            {
                                btnNameClick = "";
                                ShowErrorSeting2("Cannot connect to device!", "read");
                            }
                        }
                        catch (Exception)
                        {
                            ShowErrorSeting2("Tag was lost, Please tap again!", "stop");

                        }
                        finally
                        {
                            nfcCmd.Close();
                            pd.Dismiss();
                        }
                    }).Start();
                    #endregion

                }
                else if (btnNameClick == "write")
                {
                    #region Write device
                    // Write pre-check, the same as for stop: the connection must succeed, the
                    // device check must pass and the model must match oldDevice. The connection is
                    // closed before the worker thread starts.
                    dialogFragment.Dismiss();
                    ShowNotifi("Writting...");
                    try
                    {
                        if (nfcCmd.Connect())
                        {
                            if (nfcCmd.CheckDevice())
                            {
                                if (oldDevice != dev.deviceType)
                                {
                                    ShowErrorSeting("Logger has changed, Please Read setting first");
                                    btnNameClick = "read";
                                    pd.Dismiss();
                                    return;
                                }
                            }
                            else
                            {
                                ShowErrorSeting2("Cannot check device", "write");
                                pd.Dismiss();
                                return;
                            }
                        }
                        else
                        {
                            ShowErrorSeting2("Cannot connect to logger", "write");
                            pd.Dismiss();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        ShowErrorSeting2("Tag was lost", "write");
                        if (pd.IsShowing)
                            pd.Dismiss();
                        return;
                    }
                    finally
                    {
                        nfcCmd.Close();
                    }

                    // The worker waits 300 ms, then chooses one of two write protocols. The
                    // 27-series sends two blocks, each confirmed by "WriteOk". Every other model
                    // is wrapped in a master reset and an end-setting exchange.
                    new Thread(() =>
                    {
                        Thread.Sleep(300);
                        try
                        {
                            if (dev.deviceType == "27RTDRF" || dev.deviceType == "27LN2RF")
                            {
                                // A 27-series logger whose status is "THE END" is not written to.
                                // The alert closes the activity when the user presses OK.
                                if (dev.deviceStt != "THE END")
                                {
                                    bool st27 = WritesettingPx27();
                                    // Both the setting and the time-zone write must succeed
                                    // for the message to report success.
                                    st27 = WriteTimezonePx27() && st27;
                                    RunOnUiThread(() =>
                                    {
                                        if (st27)
                                        {
                                            tvStatus.Text = "Write Done!";
                                            Toast.MakeText(this, tvStatus.Text, ToastLength.Short).Show();
                                        }
                                        else
                                        {
                                            tvStatus.Text = "Write setting fail! Please tap again to write!\n";
                                            Toast.MakeText(this, tvStatus.Text, ToastLength.Short).Show();
                                        }
                                    });
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        showAlertError("Logger in single mode");
                                        btnWrite.Visibility = ViewStates.Gone;
                                        btnStop.Visibility = ViewStates.Gone;
                                    });
                                }
                            }
                            else
                            {
                                // Nothing is written unless the master reset answers "mresetok". A
                                // "singlend" answer shows an alert and hides both action buttons;
                                // any other answer leaves the status text as it was.
                                string masterReset = nfcCmd.masterReset();
                                Thread.Sleep(100);
                                if (masterReset == "mresetok")
                                {
                                    if (dev.deviceType == "PEXO-55A")
                                    {
                                        WriteSettingPx55A();
                                    }
                                    else if (dev.deviceType == "PEXO-41P")
                                    {
                                        WriteSettingPx41P();
                                    }
                                    else
                                    {
                                        // Block one is always the general settings. Block two is
                                        // the time zone alone for PEXO-53A, or the probe alarm
                                        // plus time zone for the other models. The booleans these
                                        // methods return are not used; success is decided only by
                                        // the endSetting reply.
                                        Writesetting1();
                                        if (dev.deviceType == "PEXO-53A")
                                        {
                                            WriteTimezonePx53A();
                                        }
                                        else
                                        {
                                            WriteSetting2();
                                        }
                                    }
                                    string endSetting = nfcCmd.endSetting();
                                    RunOnUiThread(() =>
                                    {
                                        if (endSetting == "endsetok")
                                        {
                                            tvStatus.Text = "Write Done!";
                                            Toast.MakeText(this, tvStatus.Text, ToastLength.Short).Show();
                                        }
                                        else
                                        {
                                            tvStatus.Text = "Write setting fail! Please try again!\n";
                                            Toast.MakeText(this, tvStatus.Text, ToastLength.Short).Show();
                                        }
                                    });
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        if (masterReset == "singlend")
                                        {
                                            showAlertError("Single end");
                                            btnWrite.Visibility = ViewStates.Gone;
                                            btnStop.Visibility = ViewStates.Gone;
                                            pd.Dismiss();
                                        }
                                    });
                                }
                            }

                        }
                        catch
                        {
                            ShowErrorSeting2("TAG was lost, please tap again to write", "write");

                        }
                        finally
                        {
                            // Runs after the catch block has queued its alert, so the mode is
                            // cleared first. Pressing OK on that alert later sets it back to
                            // "write".
                            pd.Dismiss();
                            btnNameClick = "";
                        }
                    }).Start();
                    #endregion
                }
            }
        }
        /// <summary>
        /// Default form values. Both alarm checkboxes end up checked, meaning off, so the 20 and 10
        /// limits are not written unless the user unchecks the boxes.
        /// </summary>
        private void ClearSC()
        {
            txtDescription.Text = "Demo Logger";
            spnTimzone.SetSelection(0);
            spnDelay.SetSelection(0);
            txtDuraDay.Text = "0";
            txtDuraHour.Text = "4";
            txtInterMin.Text = "0";
            txtInterSec.Text = "2";
            txtInterHour.Text = "0";
            ckbNtc.Checked = true;
            ckbRtd.Checked = true;
            txtHighProbe.Text = "20";
            txtHighNtc.Text = "20";
            txtLowProbe.Text = "10";
            txtLowNtc.Text = "10";
            txtQuarantine.Text = "0";
        }

        /// <summary>
        /// Builds and sends the general block for the non-27 loggers other than 55A and 41P.
        /// Multi-byte values are little-endian, and limits are stored in tenths. It returns true
        /// only when the reply starts with "write_ok", and returns false if Connect fails.
        /// </summary>
        private bool Writesetting1()
        {
            double highNtc, lowNtc;
            byte[] sram = new byte[64];
            // The first two bytes are a fixed prefix. WriteSetting2 and WriteTimezonePx53A use the
            // same first byte with a different second byte.
            sram[0] = 0x01;
            sram[1] = 0xC8;
            if (nfcCmd.Connect())
            {
                //Unit
                if (rdgUnit.CheckedRadioButtonId == Resource.Id.rdbDegC)
                {
                    sram[2] = 0xAC;
                }
                else
                {
                    sram[2] = 0xAF;
                }

                //Stop key
                if (rdbNoStopKey.Checked)
                {
                    // Byte 3 packs two flags: bit 0 is set when there is no stop key, and bit 1 is
                    // set for continuous mode. For example, no stop key with continuous mode gives
                    // 0x03.
                    if (rdbNoContinueM.Checked)
                    {
                        sram[3] = 0x01;
                    }
                    else
                    {
                        sram[3] = 0x03;
                    }
                }
                else
                {
                    if (rdbNoContinueM.Checked)
                    {
                        sram[3] = 0x00;
                    }
                    else
                    {
                        sram[3] = 0x02;
                    }
                }

                //Alarm Temp
                if (!ckbNtc.Checked)
                {
                    // Limits are scaled to tenths, and a negative value has 32768 added to it. For
                    // example, -5.5 becomes -55, then 32713, which is written as byte 5 = 127 and
                    // byte 4 = 201.
                    highNtc = Double.Parse(txtHighNtc.Text, enuCulture) * 10;
                    lowNtc = Double.Parse(txtLowNtc.Text, enuCulture) * 10;
                    if (highNtc < 0)
                    {
                        highNtc = highNtc + 32768;
                    }
                    if (lowNtc < 0)
                    {
                        lowNtc = lowNtc + 32768;
                    }
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }
                else
                {
                    // Alarm off: both limits are written as the fixed value 2000, which gives high
                    // byte 7 and low byte 208.
                    highNtc = 2000;
                    lowNtc = 2000;
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }

                //Delay Time
                sram[8] = byte.Parse(spnDelay.SelectedItem.ToString());

                //Quarantine Data
                sram[9] = byte.Parse(txtQuarantine.Text, enuCulture);


                //Duration
                sram[11] = (byte)(Double.Parse(txtDuraDay.Text, enuCulture) / 100);
                // The day count is split by 100 rather than 256. Byte 11 holds the hundreds and
                // byte 10 the remainder, so 365 gives 3 and 65.
                sram[10] = (byte)(Double.Parse(txtDuraDay.Text, enuCulture) % 100);
                sram[12] = (byte)Double.Parse(txtDuraHour.Text, enuCulture);

                //Interval
                sram[13] = byte.Parse(txtInterHour.Text);
                // The interval parts go in unscaled as plain binary bytes 13 to 15. byte.Parse
                // here uses the current culture, unlike the duration parsing above.
                sram[14] = byte.Parse(txtInterMin.Text);
                sram[15] = byte.Parse(txtInterSec.Text);

                //Current Time
                try
                {
                    // Converts the phone's local time into the chosen zone using its first Windows
                    // zone type. If that conversion throws, the second type is tried.
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[0]);
                }
                catch (Exception)
                {
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[1]);
                }
                // Time fields are plain binary, seconds first and the year minus 2000. For
                // example, minute 45 is stored as 0x2D.
                sram[16] = (byte)now.Second;
                sram[17] = (byte)now.Minute;
                sram[18] = (byte)now.Hour;
                sram[19] = (byte)now.Day;
                sram[20] = (byte)now.Month;
                sram[21] = (byte)(now.Year - 2000);

                //Description
                if (txtDescription.Text != "")
                {
                    // The description starts at offset 40. It is skipped when empty, although
                    // BtnWrite_Click already rejects an empty description.
                    mFunction.StrToArray(txtDescription.Text, ref sram, 40);
                }

                try
                {
                    // Write, wait 100 ms, then read the block back. Only the reply's first eight
                    // characters are compared. The finally block closes the connection whichever
                    // way the method exits.
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    if (mFunction.ArrayToStr(ref sram, 0, 8) == "write_ok")
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    nfcCmd.Close();
                }
            }
            return false;
        }


        /// <summary>
        /// Second block: the probe alarm limits, scaled to tenths with the same +32768 rule for
        /// negatives, followed by the time-zone ID. The limits are encoded only while the probe
        /// rows are visible; otherwise bytes 2 to 5 stay zero.
        /// </summary>
        private bool WriteSetting2()
        {
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xC9;
            if (lnlHumid1.Visibility == ViewStates.Visible)
            {
                double highRTD, lowRTD;
                if (!ckbRtd.Checked)
                {
                    highRTD = Double.Parse(txtHighProbe.Text, enuCulture) * 10;
                    lowRTD = Double.Parse(txtLowProbe.Text, enuCulture) * 10;
                    if (highRTD < 0)
                    {
                        highRTD = highRTD + 32768;
                    }
                    if (lowRTD < 0)
                    {
                        lowRTD = lowRTD + 32768;
                    }
                    sram[3] = (byte)(highRTD / 0x100);
                    sram[2] = (byte)(highRTD % 0x100);
                    sram[5] = (byte)(lowRTD / 0x100);
                    sram[4] = (byte)(lowRTD % 0x100);

                }
                else
                {
                    highRTD = 2000;
                    lowRTD = 2000;
                    sram[3] = (byte)(highRTD / 0x100);
                    sram[2] = (byte)(highRTD % 0x100);
                    sram[5] = (byte)(lowRTD / 0x100);
                    sram[4] = (byte)(lowRTD % 0x100);
                }
            }

            // The time-zone ID text starts at offset 6, right after the four probe-limit bytes.
            mFunction.StrToArray(timzone.TimeZoneID, ref sram, 6);

            try
            {
                // Connect happens inside the try block, so a failed or throwing connection returns
                // false. The connection is closed in finally.
                if (nfcCmd.Connect())
                {
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    if (mFunction.ArrayToStr(ref sram, 0, 8) == "write_ok")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                nfcCmd.Close();
            }
        }
        /// <summary>
        /// Same prefix and time-zone offset as WriteSetting2, but the probe-limit bytes are left
        /// zero. It is used for the single-channel PEXO-53A.
        /// </summary>
        private bool WriteTimezonePx53A()
        {
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xC9;
            mFunction.StrToArray(timzone.TimeZoneID, ref sram, 6);

            try
            {
                if (nfcCmd.Connect())
                {
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    if (mFunction.ArrayToStr(ref sram, 0, 8) == "write_ok")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                nfcCmd.Close();
            }
        }

        /// <summary>
        /// Splits a day count into a plain hundreds byte and a BCD byte for the last two digits.
        /// For example, 365 gives highByte 3 and d = 65, encoded as 0x65.
        /// </summary>
        private static byte[] Number2BcdArr(int number)
        {
            byte highByte = ((byte)(number / 100));
            int d = number % 100;
            byte lowByte = ((byte)(((d / 10) << 4) + ((d % 10) & 15)));
            return new byte[] { highByte, lowByte };
        }

        // tra ve doi tuong byte tuong ung voi so nguyen ((int)&0x0F_0A)
        private static byte Number2Bcd(string num)
        {
            // Parses the text with en-US rules, then packs tens into the high nibble and units
            // into the low nibble. "56" becomes 0x56; a value above 99 carries into the tens
            // nibble, so 123 becomes (12 << 4) + 3 = 0xC3.
            int number = Int32.Parse(num, enuCulture);
            return ((byte)(((number / 10) << 4) + ((number % 10) & 15)));
        }

        private static byte Number2Bcd(int number)
        {
            // Integer form of the same BCD packing, used for the clock fields. For example, 45
            // becomes 0x45.
            return ((byte)(((number / 10) << 4) + ((number % 10) & 15)));
        }
        /// <summary>
        /// General block for PEXO-55A. It shares the prefix with Writesetting1, but byte 3 carries
        /// only the stop-key bit, negative limits are offset by 4096, the delay becomes a code,
        /// quarantine is zero, and the times are BCD. The time-zone ID goes at 22.
        /// </summary>
        private bool WriteSettingPx55A()
        {
            double highNtc, lowNtc;
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xC8;
            if (nfcCmd.Connect())
            {
                //Unit
                if (rdgUnit.CheckedRadioButtonId == Resource.Id.rdbDegC)
                {
                    sram[2] = 0xAC;
                }
                else
                {
                    sram[2] = 0xAF;
                }

                //Stop key
                if (rdbNoStopKey.Checked)
                {
                    sram[3] = 0x01;
                }
                else
                {
                    sram[3] = 0x00;
                }

                //Alarm Temp
                if (!ckbNtc.Checked)
                {
                    highNtc = Double.Parse(txtHighNtc.Text, enuCulture) * 10;
                    lowNtc = Double.Parse(txtLowNtc.Text, enuCulture) * 10;
                    // Negative limits use a 4096 offset here. For example, -5.5 becomes -55, then
                    // 4041, written as byte 5 = 15 and byte 4 = 201. Alarm off writes the fixed
                    // 1500.
                    if (highNtc < 0)
                    {
                        highNtc = highNtc + 4096;
                    }
                    if (lowNtc < 0)
                    {
                        lowNtc = lowNtc + 4096;
                    }
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }
                else
                {
                    highNtc = 1500;
                    lowNtc = 1500;
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }

                //Delay Time
                switch (spnDelay.SelectedItem.ToString())
                {
                    // The spinner text maps to a delay code: "5" gives 0, "15" gives 1, "30" gives
                    // 2 and "60" gives 3. "0" and any unlisted value give 4.
                    case "0":
                        sram[8] = 0x04;
                        break;
                    case "5":
                        sram[8] = 0x00;
                        break;
                    case "15":
                        sram[8] = 0x01;
                        break;
                    case "30":
                        sram[8] = 0x02;
                        break;
                    case "60":
                        sram[8] = 0x03;
                        break;
                    default:
                        sram[8] = 0x04;
                        break;
                }


                //Quarantine Data
                sram[9] = 0x00;

                //Duration
                try
                {
                    // The duration goes in BCD with the last two digits at byte 10 and the
                    // hundreds at byte 11. For example, 365 gives 0x65 and 3. A parse failure
                    // shows an error, focuses the field and closes the connection.
                    byte[] durationDay = Number2BcdArr(int.Parse(txtDuraDay.Text, enuCulture));
                    sram[10] = durationDay[1];
                    sram[11] = durationDay[0];
                }
                catch (Java.Lang.Exception e)
                {
                    ShowErrorSeting("Invalid number in duration Day!");
                    txtDuraDay.RequestFocus();
                    nfcCmd.Close();
                    return false;

                }
                try
                {
                    // The duration hour goes in as one BCD byte, so 12 becomes 0x12.
                    sram[12] = Number2Bcd(txtDuraHour.Text);
                }
                catch (Java.Lang.Exception e)
                {
                    ShowErrorSeting("Invalid number in duration Hour!");
                    txtDuraHour.RequestFocus();
                    nfcCmd.Close();
                    return false;

                }


                //Interval
                sram[13] = Number2Bcd(txtInterHour.Text);
                sram[14] = Number2Bcd(txtInterMin.Text);
                sram[15] = Number2Bcd(txtInterSec.Text);

                //Current Time
                try
                {
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[0]);
                }
                catch (Exception)
                {
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[1]);
                }
                // Clock fields are BCD here, unlike Writesetting1, so minute 45 is stored as 0x45.
                sram[16] = Number2Bcd(now.Second);
                sram[17] = Number2Bcd(now.Minute);
                sram[18] = Number2Bcd(now.Hour);
                sram[19] = Number2Bcd(now.Day);
                sram[20] = Number2Bcd(now.Month);
                sram[21] = Number2Bcd(now.Year - 2000);


                // The time-zone ID starts at 22 and the description at 40, so the ID text has
                // bytes 22 to 39 before the two overlap.
                mFunction.StrToArray(timzone.TimeZoneID, ref sram, 22);
                //Description
                if (txtDescription.Text != "")
                {
                    mFunction.StrToArray(txtDescription.Text, ref sram, 40);
                }

                try
                {
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    if (mFunction.ArrayToStr(ref sram, 0, 8) == "write_ok")
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    nfcCmd.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// General block for PEXO-41P. It is identical to WriteSettingPx55A except that byte 9
        /// carries the quarantine value in BCD instead of zero.
        /// </summary>
        private bool WriteSettingPx41P()
        {
            double highNtc, lowNtc;
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xC8;
            if (nfcCmd.Connect())
            {
                //Unit
                if (rdgUnit.CheckedRadioButtonId == Resource.Id.rdbDegC)
                {
                    sram[2] = 0xAC;
                }
                else
                {
                    sram[2] = 0xAF;
                }

                //Stop key
                if (rdbNoStopKey.Checked)
                {
                    sram[3] = 0x01;
                }
                else
                {
                    sram[3] = 0x00;
                }

                //Alarm Temp
                if (!ckbNtc.Checked)
                {
                    highNtc = Double.Parse(txtHighNtc.Text, enuCulture) * 10;
                    lowNtc = Double.Parse(txtLowNtc.Text, enuCulture) * 10;
                    if (highNtc < 0)
                    {
                        highNtc = highNtc + 4096;
                    }
                    if (lowNtc < 0)
                    {
                        lowNtc = lowNtc + 4096;
                    }
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }
                else
                {
                    highNtc = 1500;
                    lowNtc = 1500;
                    sram[5] = (byte)(highNtc / 0x100);
                    sram[4] = (byte)(highNtc % 0x100);
                    sram[7] = (byte)(lowNtc / 0x100);
                    sram[6] = (byte)(lowNtc % 0x100);
                }

                //Delay Time
                switch (spnDelay.SelectedItem.ToString())
                {
                    case "0":
                        sram[8] = 0x04;
                        break;
                    case "5":
                        sram[8] = 0x00;
                        break;
                    case "15":
                        sram[8] = 0x01;
                        break;
                    case "30":
                        sram[8] = 0x02;
                        break;
                    case "60":
                        sram[8] = 0x03;
                        break;
                    default:
                        sram[8] = 0x04;
                        break;
                }


                //Quarantine Data
                try
                {
                    // Quarantine in BCD. The 0..99 input filter keeps it within the two digits
                    // that one BCD byte can hold, so 25 becomes 0x25.
                    sram[9] = Number2Bcd(txtQuarantine.Text);
                }
                catch (Java.Lang.Exception e)
                {
                    ShowErrorSeting("Invalid number in quarantine!");
                    txtQuarantine.RequestFocus();
                    nfcCmd.Close();
                    return false;
                }



                //Duration
                try
                {
                    byte[] durationDay = Number2BcdArr(int.Parse(txtDuraDay.Text, enuCulture));
                    sram[10] = durationDay[1];
                    sram[11] = durationDay[0];
                }
                catch (Java.Lang.Exception e)
                {
                    ShowErrorSeting("Invalid number in duration Day!");
                    txtDuraDay.RequestFocus();
                    nfcCmd.Close();
                    return false;
                }
                try
                {
                    sram[12] = Number2Bcd(txtDuraHour.Text);
                }
                catch (Java.Lang.Exception e)
                {
                    ShowErrorSeting("Invalid number in duration Hour!");
                    txtDuraHour.RequestFocus();
                    nfcCmd.Close();
                    return false;
                }


                //Interval
                sram[13] = Number2Bcd(txtInterHour.Text);
                sram[14] = Number2Bcd(txtInterMin.Text);
                sram[15] = Number2Bcd(txtInterSec.Text);

                //Current Time
                try
                {
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[0]);
                }
                catch (Exception)
                {
                    now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[1]);
                }
                sram[16] = Number2Bcd(now.Second);
                sram[17] = Number2Bcd(now.Minute);
                sram[18] = Number2Bcd(now.Hour);
                sram[19] = Number2Bcd(now.Day);
                sram[20] = Number2Bcd(now.Month);
                sram[21] = Number2Bcd(now.Year - 2000);


                mFunction.StrToArray(timzone.TimeZoneID, ref sram, 22);
                //Description
                if (txtDescription.Text != "")
                {
                    mFunction.StrToArray(txtDescription.Text, ref sram, 40);
                }

                try
                {
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    if (mFunction.ArrayToStr(ref sram, 0, 8) == "write_ok")
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    nfcCmd.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Single settings block for the 27-series loggers. The unit is 0 or 1, the ambient limits
        /// are in hundredths at bytes 4 to 7 and the probe limits in tenths at 8 to 11. The layout
        /// continues with time at 12 to 17, delay at 34 to 36, mode at 37, description from 38,
        /// duration at 58 to 60 and interval at 61 to 63.
        /// </summary>
        private bool WritesettingPx27()
        {
            double highNtc, lowNtc, highRtd, lowRtd;
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xE7;

            if (rdgUnit.CheckedRadioButtonId == Resource.Id.rdbDegC)
            {
                sram[2] = 0x00;
            }
            else
            {
                sram[2] = 0x01;
            }

            //Alarm Temp
            if (!ckbNtc.Checked)
            {
                // Ambient limits are scaled to hundredths, so 25.5 becomes 2550, written as byte 5
                // = 9 and byte 4 = 246. A negative limit has its two bytes overwritten with the
                // value plus 32768: -5 becomes 32268, written as 126 and 12.
                highNtc = Double.Parse(txtHighNtc.Text, enuCulture) * 100;
                lowNtc = Double.Parse(txtLowNtc.Text, enuCulture) * 100;
                sram[5] = (byte)(highNtc / 0x100);
                sram[4] = (byte)(highNtc % 0x100);
                sram[7] = (byte)(lowNtc / 0x100);
                sram[6] = (byte)(lowNtc % 0x100);
                if (highNtc < 0)
                {
                    sram[5] = (byte)((highNtc + 32768) / 0x100);
                    sram[4] = (byte)((highNtc + 32768) % 0x100);

                }
                if (lowNtc < 0)
                {
                    sram[7] = (byte)((lowNtc + 32768) / 0x100);
                    sram[6] = (byte)((lowNtc + 32768) % 0x100);

                }
            }
            else
            {
                // Alarm off writes the fixed value 16000 for both limits, which gives high byte 62
                // and low byte 128.
                highNtc = 16000;
                lowNtc = 16000;

                sram[5] = (byte)(highNtc / 0x100);
                sram[4] = (byte)(highNtc % 0x100);
                sram[7] = (byte)(lowNtc / 0x100);
                sram[6] = (byte)(lowNtc % 0x100);

            }

            //alarm humi
            if (!ckbRtd.Checked)
            {
                // Probe limits use tenths with the same +32768 rule, so -200 becomes -2000, then
                // 30768, written as 120 and 48.
                highRtd = Double.Parse(txtHighProbe.Text, enuCulture) * 10;
                lowRtd = Double.Parse(txtLowProbe.Text, enuCulture) * 10;
                if (highRtd < 0)
                {
                    highRtd = highRtd + 32768;
                }
                if (lowRtd < 0)
                {
                    lowRtd = lowRtd + 32768;
                }
                sram[9] = (byte)(highRtd / 0x100);
                sram[8] = (byte)(highRtd % 0x100);
                sram[11] = (byte)(lowRtd / 0x100);
                sram[10] = (byte)(lowRtd % 0x100);

            }
            else
            {
                highRtd = 16000;
                lowRtd = 16000;
                sram[9] = (byte)(highRtd / 0x100);
                sram[8] = (byte)(highRtd % 0x100);
                sram[11] = (byte)(lowRtd / 0x100);
                sram[10] = (byte)(lowRtd % 0x100);
            }

            //Current Time
            try
            {
                now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[0]);
            }
            catch
            {
                now = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.Now, timzone.Type[1]);
            }
            sram[12] = (byte)now.Second;
            sram[13] = (byte)now.Minute;
            sram[14] = (byte)now.Hour;
            sram[15] = (byte)now.Day;
            sram[16] = (byte)now.Month;
            sram[17] = (byte)(now.Year - 2000);

            //delay

            sram[34] = byte.Parse(txtDelayDay.Text);
            // The delay day, hour and minute go in unscaled at bytes 34 to 36. BtnWrite_Click has
            // already replaced unparsable delay text with "00".
            sram[35] = byte.Parse(txtDelayHour.Text);
            sram[36] = byte.Parse(txtDelayMin.Text);
            // Builds a two-character binary string: continuous mode first, then no stop key. The
            // resulting bit layout matches Writesetting1's byte 3.
            string x = "";
            if (rdbNoContinueM.Checked)
            {
                x = "0";
            }
            else
            {
                x = "1";
            }
            if (rdbNoStopKey.Checked)
            {
                x += "1";
            }
            else
            {
                x += "0";
            }
            // Parses the two-character string as base 2. For example, "10" (continuous, with stop
            // key) gives 2, and "01" gives 1.
            sram[37] = Convert.ToByte(x, 2);
            //Description
            if (txtDescription.Text != "")
            {
                mFunction.StrToArray(txtDescription.Text, ref sram, 38);
            }

            //Duration
            sram[59] = (byte)(Double.Parse(txtDuraDay.Text, enuCulture) / 0x100);
            // This model splits the day count at 256 rather than 100. For example, 365 gives byte
            // 59 = 1 and byte 58 = 109.
            sram[58] = (byte)(Double.Parse(txtDuraDay.Text, enuCulture) % 0x100);
            sram[60] = (byte)Double.Parse(txtDuraHour.Text, enuCulture);

            //Interval
            sram[61] = byte.Parse(txtInterHour.Text);
            sram[62] = byte.Parse(txtInterMin.Text);
            sram[63] = byte.Parse(txtInterSec.Text);

            try
            {
                // Connect's result is not checked here. Success depends only on the first seven
                // reply characters reading "WriteOk".
                nfcCmd.Connect();
                nfcCmd.writeSRAMBlock(sram);
                Thread.Sleep(100);
                sram = nfcCmd.readSRAMBlock();
                if (mFunction.ArrayToStr(ref sram, 0, 7) == "WriteOk")
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                nfcCmd.Close();
            }
            return false;
        }



        /// <summary>
        /// Second 27-series block, which carries only the time-zone ID from offset 2. It is
        /// confirmed by the same "WriteOk" reply as WritesettingPx27.
        /// </summary>
        private bool WriteTimezonePx27()
        {
            byte[] sram = new byte[64];
            sram[0] = 0x01;
            sram[1] = 0xE8;
            mFunction.StrToArray(timzone.TimeZoneID, ref sram, 2);

            try
            {
                nfcCmd.Connect();
                nfcCmd.writeSRAMBlock(sram);
                Thread.Sleep(100);
                sram = nfcCmd.readSRAMBlock();
                if (mFunction.ArrayToStr(ref sram, 0, 7) == "WriteOk")
                {
                    return true;
                }
            }

            catch (Exception)
            {
                return false;
            }
            finally
            {
                nfcCmd.Close();
            }
            return false;
        }

        protected override void OnResume()
        {
            // Foreground dispatch routes tag discoveries to this visible activity through
            // mPendingIntent. It is enabled only when NFC exists and is on, and it is turned off
            // again in OnPause.
            base.OnResume();
            IntentFilter tagDetected = new IntentFilter(NfcAdapter.ActionTagDiscovered);

            IntentFilter[] filters = new IntentFilter[] { tagDetected };
            //foreground
            if (mAdapter != null && mAdapter.IsEnabled)
                mAdapter.EnableForegroundDispatch(this, mPendingIntent, filters, null);
        }

        protected override void OnPause()
        {
            // Dispatch must stop while the activity is not in the foreground. The null check
            // covers phones without NFC.
            base.OnPause();

            //foreground dispath
            if (mAdapter != null)
                mAdapter.DisableForegroundDispatch(this);
        }

        /// <summary>
        /// Validates the form top to bottom and stops at the first problem, focusing the offending
        /// field. Only when every check passes does it arm write mode; the write itself happens on
        /// the next tag tap.
        /// </summary>
        private void BtnWrite_Click(object sender, EventArgs e)
        {
            if (spnTimzone.SelectedItemPosition < 0)
            {
                ShowErrorSeting("Select Time zone");
                spnTimzone.RequestFocus();
                return;
            }

            if (txtDescription.Text == "")
            {
                ShowErrorSeting("Description can't be empty");
                txtDescription.RequestFocus();
                return;
            }

            // Quarantine is checked only when its row is visible. Parsing it as a byte accepts 0
            // to 255, and the value is stored in max, which later checks overwrite.
            if (lnloQuarantine.Visibility == ViewStates.Visible)
            {
                if (txtQuarantine.Text == "")
                {
                    ShowErrorSeting("Quarantine can't be empty");
                    txtQuarantine.RequestFocus();
                    return;
                }
                else
                {
                    try
                    {
                        max = byte.Parse(txtQuarantine.Text, enuCulture);
                    }
                    catch 
                    {
                        ShowErrorSeting("Quarantine only number");
                        txtQuarantine.RequestFocus();
                        return;
                    }
                }
            }

            // An empty delay field is an error. An unparsable delay is not: all three fields are
            // reset to "00" and validation continues.
            if (lnloDelay27.Visibility == ViewStates.Visible)
            {
                if (txtDelayDay.Text.Length < 1 || txtDelayHour.Text.Length < 1 || txtDelayMin.Text.Length < 1)
                {
                    ShowErrorSeting("Delay can't be empty");
                    txtDelayHour.RequestFocus();
                    return;
                }
                else
                {
                    try
                    {
                        int x = int.Parse(txtDelayDay.Text);
                        int y = int.Parse(txtDelayHour.Text);
                        int z = int.Parse(txtDelayMin.Text);
                    }
                    catch 
                    {
                        txtDelayDay.Text = "00";
                        txtDelayHour.Text = "00";
                        txtDelayMin.Text = "00";
                    }
                }
            }

            // Day and hour must both be present and parse as integers. The range limits come from
            // the input filters set in OnCreate.
            if (txtDuraDay.Text.Length < 1)
            {
                ShowErrorSeting("Duration day can't be empty");
                txtDuraDay.RequestFocus();
                return;
            }
            else if (txtDuraHour.Text.Length < 1)
            {
                ShowErrorSeting("Duration hour can't be empty");
                txtDuraHour.RequestFocus();
                return;
            }
            else
            {

                try
                {
                    int.Parse(txtDuraDay.Text, enuCulture);
                }
                catch
                {
                    ShowErrorSeting("Invalid number in duration Day!");
                    txtDuraDay.RequestFocus();
                    return;
                }
                try
                {
                    int.Parse(txtDuraHour.Text, enuCulture);
                }
                catch 
                {
                    ShowErrorSeting("Invalid number in duration Hour!");
                    txtDuraDay.RequestFocus();
                    return;
                }
            }


            // All three interval parts must be present and numeric. The two-second minimum is
            // enforced separately, in setDuration.
            if (txtInterHour.Text == "" || txtInterMin.Text == "" || txtInterSec.Text == "")
            {
                ShowErrorSeting("Interval can't be empty");
                txtInterSec.RequestFocus();
                return;
            }
            else
            {
                try
                {
                    int.Parse(txtInterHour.Text, enuCulture);
                    int.Parse(txtInterMin.Text, enuCulture);
                    int.Parse(txtInterSec.Text, enuCulture);
                }
                catch (Exception)
                {
                    ShowErrorSeting("Invalid number in interval time!");
                    txtInterSec.RequestFocus();
                    return;
                }


            }

            // The ambient limits are checked only when the alarm is on, meaning the checkbox is
            // unchecked. Commas become dots so en-US parsing accepts them. Equal high and low
            // limits are allowed; only max below min is rejected.
            if (!ckbNtc.Checked)
            {
                if (txtHighNtc.Text == "")
                {
                    ShowErrorSeting("Max alarm NTC can't be empty");
                    txtHighNtc.RequestFocus();
                    return;
                }
                else
                {
                    if (txtHighNtc.Text.Contains(","))
                    {
                        txtHighNtc.Text = txtHighNtc.Text.Replace(",", ".");
                    }
                }

                if (txtLowNtc.Text == "")
                {
                    ShowErrorSeting("Min alarm NTC can't be empty");
                    txtLowNtc.RequestFocus();
                    return;
                }
                else
                {
                    if (txtLowNtc.Text.Contains(","))
                    {
                        txtLowNtc.Text = txtLowNtc.Text.Replace(",", ".");
                    }
                }
                try
                {
                    max = Double.Parse(txtHighNtc.Text, enuCulture);

                }
                catch
                {
                    ShowErrorSeting("Invalid number in Max Alarm Tempture");
                    txtHighNtc.RequestFocus();
                    return;
                }
                try
                {
                    min = double.Parse(txtLowNtc.Text, enuCulture);
                }
                catch (Exception)
                {
                    ShowErrorSeting("Invalid number in Min  Alarm Tempture");
                    txtHighNtc.RequestFocus();
                    return;
                }

                if (max < min)
                {
                    ShowErrorSeting("Min alarm NTC can't be higher than Max");
                    txtHighNtc.RequestFocus();
                    return;
                }
            }


            // Probe limits are checked only when the probe rows are shown and the probe alarm is
            // on, using the same comma handling and ordering rule.
            if (lnlHumid3.Visibility == ViewStates.Visible && !ckbRtd.Checked)
            {
                if (txtHighProbe.Text == "")
                {
                    ShowErrorSeting("Max alarm RTD can't be empty");
                    txtHighProbe.RequestFocus();
                    return;
                }
                else
                {
                    if (txtHighProbe.Text.Contains(","))
                    {
                        txtHighProbe.Text = txtHighProbe.Text.Replace(",", ".");
                    }
                }

                if (txtLowProbe.Text == "")
                {
                    ShowErrorSeting("Min alarm RTD can't be empty");
                    txtLowProbe.RequestFocus();
                    return;
                }
                else
                {
                    if (txtLowProbe.Text.Contains(","))
                    {
                        txtLowProbe.Text = txtLowProbe.Text.Replace(",", ".");
                    }
                }
                try
                {
                    max = Double.Parse(txtHighProbe.Text, enuCulture);

                }
                catch
                {
                    ShowErrorSeting("Invalid number in Max Alarm Tempture");
                    txtHighProbe.RequestFocus();
                    return;
                }
                try
                {
                    min = double.Parse(txtLowProbe.Text, enuCulture);
                }
                catch (Exception)
                {
                    ShowErrorSeting("Invalid number in Min  Alarm Tempture");
                    txtLowProbe.RequestFocus();
                    return;
                }

                if (max < min)
                {
                    ShowErrorSeting("Min alarm RTD can't be higher than Max");
                    txtHighProbe.RequestFocus();
                    return;
                }
            }



            //Write Logger


            dialogFragment = new MyDialogFragment("To Write Setting");
            // The mode is set after the prompt is shown. The validated values are re-read from the
            // controls when the tag is tapped, so edits made in between are the ones written.
            dialogFragment.ShowsDialog = true;
            dialogFragment.Show(FragmentManager, "Write Settings");
            btnNameClick = "write";
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            // Arms stop mode. The stop itself runs in OnNewIntent after a tap, once the model
            // check against oldDevice passes.
            btnNameClick = "stop";
            dialogFragment = new MyDialogFragment("To Stop Logger");
            dialogFragment.ShowsDialog = true;
            dialogFragment.SetStyle(DialogFragmentStyle.Normal, 0);
            dialogFragment.Show(FragmentManager, "Stop logger");

        }
        /// <summary>
        /// Standalone form of the second block that encodes the caller's raw values. It returns
        /// true once the write and the read-back finish without throwing, without comparing the
        /// reply.
        /// </summary>
        public bool WriteSetting2(double highRTD, double lowRTD, string timezone)
        {
            if (nfcCmd.Connect())
            {
                try
                {
                    byte[] sram = new byte[64];
                    sram[0] = 0x01;
                    sram[1] = 0xC9;
                    sram[2] = (byte)(highRTD % 0xA00);
                    sram[3] = (byte)(highRTD / 0x100);
                    sram[4] = (byte)(lowRTD % 0x100);
                    sram[5] = (byte)(lowRTD / 0x100);
                    mFunction.StrToArray(timezone, ref sram, 6);
                    nfcCmd.writeSRAMBlock(sram);
                    Thread.Sleep(100);
                    sram = nfcCmd.readSRAMBlock();
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    nfcCmd.Close();
                }
            }
            return false;
        }

        #region Interval
        /// <summary>
        /// Performs the blocking sleep on a pool thread, so an awaiting caller does not block the
        /// UI thread.
        /// </summary>
        async Task Sleep(int msSleep)
        {
            await Task.Run(() =>
            {
                System.Threading.Thread.Sleep(msSleep);
            });
        }

        /// <summary>
        /// Reacts only while the field has focus, so text that setInterval writes programmatically
        /// into unfocused fields does not trigger a recomputation.
        /// </summary>
        private void TxtInterSec_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {

            if (txtInterSec.HasFocus)
            {

                changingInterval = true;

                setDuration(dev.maxDataDevice);

            }

        }

        /// <summary>
        /// Same focus-guarded trigger as the seconds field.
        /// </summary>
        private void TxtInterMin_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (txtInterMin.HasFocus)
            {

                changingInterval = true;

                setDuration(dev.maxDataDevice);

            }
        }

        /// <summary>
        /// Same focus-guarded trigger for the hour part of the interval.
        /// </summary>
        private void TxtInterHour_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (txtInterHour.HasFocus)
            {

                changingInterval = true;

                setDuration(dev.maxDataDevice);
            }
        }

        /// <summary>
        /// Editing the duration recomputes the interval, and again only while this field has focus.
        /// </summary>
        private void TxtDuraHour_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (txtDuraHour.HasFocus)
            {

                changingDuration = true;
                setInterval(dev.maxDataDevice);

            }
        }

        /// <summary>
        /// Same focus-guarded trigger for duration days.
        /// </summary>
        private void TxtDuraDay_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (txtDuraDay.HasFocus)
            {

                changingDuration = true;
                setInterval(dev.maxDataDevice);
            }
        }

        /// <summary>
        /// Converts the duration to seconds and takes the smallest interval that fits it into
        /// memory samples. For example, with memory 8000, 1 day gives 86400 s, and 86400 / 8000 =
        /// 10.8, which rounds up to 11 s, shown as 0 h 0 m 11 s. Either field being empty skips the
        /// update.
        /// </summary>
        private void setInterval(double memory)
        {
            if (changingDuration)
            {
                changingInterval = false;

                string durationDay = txtDuraDay.Text.Trim();

                string durationHour = txtDuraHour.Text.Trim();



                if (durationDay.Length != 0 && durationHour.Length != 0)
                {

                    int duration = (int.Parse(durationDay) * 24 + int.Parse(durationHour)) * 3600;



                    int interval = ConvertDuration2Interval(duration, memory);

                    // Intervals are held to at least 2 seconds. In that case the duration is
                    // rewritten to what 2 seconds can cover: with memory 8000 that is 16000 s,
                    // shown as 0 days 4 hours, with the remainder dropped.
                    if (interval < 2)
                    {
                        interval = 2;
                        double duration2 = ConvertInterval2Duration(interval, memory);

                        double days2 = Java.Lang.Math.Floor(duration2 / 86400);

                        double rhours2 = (Java.Lang.Math.Floor(duration2 % 86400 / 3600));

                        txtDuraDay.Text = days2.ToString();

                        txtDuraHour.Text = rhours2.ToString();
                    }

                    txtInterHour.Text = (interval / 3600).ToString();

                    txtInterMin.Text = ((interval % 3600) / 60).ToString();

                    txtInterSec.Text = ((interval % 3600) % 60).ToString();
                }
            }
        }

        /// <summary>
        /// Computes the duration as interval times memory and splits it into whole days and hours.
        /// For example, 90 s with memory 8000 gives 720000 s, which is 8 days and 8 hours. Any
        /// empty interval field skips the update.
        /// </summary>
        private void setDuration(double memory)
        {
            if (changingInterval)
            {

                changingDuration = false;

                if (txtInterHour.Text.Length != 0 && txtInterMin.Text.Length != 0 && txtInterSec.Text.Length != 0)
                {

                    int interval = (int.Parse(txtInterHour.Text) * 3600 + int.Parse(txtInterMin.Text) * 60 + int.Parse(txtInterSec.Text));

                    // Any interval under 2 seconds, including 0, is raised to 0:0:2 before the
                    // duration is computed.
                    if (interval < 2)
                    {
                        interval = 2;
                        txtInterHour.Text = "0";
                        txtInterMin.Text = "0";
                        txtInterSec.Text = "2";
                    }

                    double duration = ConvertInterval2Duration(interval, memory);

                    double days = Java.Lang.Math.Floor(duration / 86400);

                    double rhours = (Java.Lang.Math.Floor(duration % 86400 / 3600));

                    txtDuraDay.Text = days.ToString();

                    txtDuraHour.Text = rhours.ToString();
                }
            }
        }

        /// <summary>
        /// Ceiling division. A zero remainder keeps the quotient, and anything left over adds one,
        /// so 80000 / 8000 gives 10 while 80001 / 8000 gives 11.
        /// </summary>
        private int ConvertDuration2Interval(double duration, double memory)
        {
            var quotient = 0;
            int remainder = 0;
            int count = 0;

            try
            {

                quotient = (int)(duration / memory);
                remainder = (int)(duration % memory);
            }
            catch (Java.Lang.Exception e)
            {

                Console.WriteLine(e);
            }

            if (remainder == 0)
            {
                count = quotient;
            }
            else
            {
                count = quotient + 1;
            }

            return count;
        }

        /// <summary>
        /// Total seconds the memory covers at the given interval.
        /// </summary>
        private double ConvertInterval2Duration(int interval, double memory)
        {

            return interval * memory;

        }
        #endregion

        #region Show Item selected in Spinner
        /// <summary>
        /// Selects the first item whose text equals the value exactly. If nothing matches, the
        /// current selection is kept.
        /// </summary>
        private void SpnSelectValue(Spinner spinner, string value)
        {
            for (int i = 0; i < spinner.Count; i++)
            {
                if (spinner.GetItemAtPosition(i).ToString() == value)
                {
                    spinner.SetSelection(i);
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Modal alert that cannot be dismissed by touching outside it. Pressing OK closes the
        /// activity.
        /// </summary>
        private void showAlertError(string message)
        {
            Android.Support.V7.App.AlertDialog.Builder dialog = new Android.Support.V7.App.AlertDialog.Builder(this);
            dialog.SetTitle("Error");
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.SetPositiveButton("OK", (a, b) =>
            {
                Finish();
            });
            dialog.Show();
        }
        #region ShowErrorSeting
        /// <summary>
        /// Alert whose OK button only dismisses it. It builds a dialog directly, so callers must
        /// already be on the UI thread.
        /// </summary>
        public void ShowErrorSeting(string message)
        {
            Android.Support.V7.App.AlertDialog.Builder dialog = new Android.Support.V7.App.AlertDialog.Builder(this);
            dialog.SetTitle("Error");
            dialog.SetMessage(message);
            dialog.SetCancelable(false);

            dialog.SetPositiveButton("OK", (a, b) =>
            {
            });
            dialog.Show();
        }

        /// <summary>
        /// Safe to call from worker threads because it posts to the UI thread itself. Pressing OK
        /// re-shows the tap prompt and restores the given mode, so the next tap retries that
        /// operation.
        /// </summary>
        public void ShowErrorSeting2(string message, string btnClick)
        {
            RunOnUiThread(() =>
            {
                Android.Support.V7.App.AlertDialog.Builder dialog = new Android.Support.V7.App.AlertDialog.Builder(this);
                dialog.SetTitle("Error");
                dialog.SetMessage(message);
                dialog.SetCancelable(false);
                dialog.SetPositiveButton("OK", (a, b) =>
                {
                    dialogFragment.Show(FragmentManager, btnClick);
                    btnNameClick = btnClick;
                });


                dialog.Show();
            });
        }
        #endregion

        #region ShowNotifi
        /// <summary>
        /// Replaces pd with a new dialog. Any earlier dialog still showing is no longer referenced,
        /// so only the newest one can be dismissed through pd.
        /// </summary>
        private void ShowNotifi(string message)
        {
            pd = new ProgressDialog(this);
            pd.SetMessage(message);
            pd.SetCanceledOnTouchOutside(false);
            pd.Show();
        }
        #endregion

        #region EventCheck Box
        private void RdgUnit_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // Updates only the four unit labels. The alarm input filters are set elsewhere.
            if (e.CheckedId == Resource.Id.rdbDegC)
            {
                tvUnitNtc1.Text = "deg C";
                tvUnitNtc2.Text = "deg C";
                tvUnitRtd1.Text = "deg C";
                tvUnitRtd2.Text = "deg C";

            }
            else
            {

                tvUnitNtc2.Text = "deg F";
                tvUnitNtc1.Text = "deg F";
                tvUnitRtd1.Text = "deg F";
                tvUnitRtd2.Text = "deg F";

            }
        }

        private void CkbHumid_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Checked means the probe alarm is off, so its limit fields are hidden. Hiding
            // lnlHumid3 also makes BtnWrite_Click skip probe validation.
            if (e.IsChecked)
            {
                VisibleAlarmHumid(ViewStates.Gone);
            }
            else
            {
                VisibleAlarmHumid(ViewStates.Visible);
            }
        }

        private void CkbTemp_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Checked means the ambient alarm is off, so its limit fields are hidden.
            if (e.IsChecked)
            {
                VisibleAlarmTemp(ViewStates.Gone);
            }
            else
            {
                VisibleAlarmTemp(ViewStates.Visible);
            }

        }

        /// <summary>
        /// Shows a toast with the selected spinner item's text.
        /// </summary>
        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string toast = string.Format("The planet is {0}", spinner.GetItemAtPosition(e.Position));
            Toast.MakeText(this, toast, ToastLength.Long).Show();
        }

        private void VisibleAlarmTemp(ViewStates viewState)
        {
            // Toggles the ambient high field, its labels and the lnlTemp14 row together.
            lnlTemp14.Visibility = viewState;
            tvHighTem.Visibility = viewState;
            tvUnitNtc1.Visibility = viewState;
            tvUnitNtc2.Visibility = viewState;
            txtHighNtc.Visibility = viewState;
        }

        private void VisibleAlarmHumid(ViewStates viewState)
        {
            // Toggles the probe high field, its label and the lnlHumid3 row. That row's visibility
            // is what BtnWrite_Click tests.
            tvHighHum.Visibility = viewState;
            txtHighProbe.Visibility = viewState;
            lnlHumid3.Visibility = viewState;
            tvUnitRtd1.Visibility = viewState;
        }

        private void VisibleProbeAlarm(bool ispx53)
        {
            // True hides all three probe rows and retitles the section; false shows them. This in
            // turn controls whether WriteSetting2 encodes probe limits.
            if (ispx53)
            {
                tvAbientAlarm.Text = "Temperature Alarm:";
                lnlHumid1.Visibility = ViewStates.Gone;
                lnlHumid2.Visibility = ViewStates.Gone;
                lnlHumid3.Visibility = ViewStates.Gone;
            }
            else
            {
                tvAbientAlarm.Text = "Ambient Alarm:";
                lnlHumid1.Visibility = ViewStates.Visible;
                lnlHumid2.Visibility = ViewStates.Visible;
                lnlHumid3.Visibility = ViewStates.Visible;
            }
        }
        #endregion

        public void setNfcForeground()
        {
            // SingleTop makes tag intents reach this running instance through OnNewIntent rather
            // than starting a new activity. The pending intent is stored for OnResume.
            var intent = new Intent(this, this.GetType()).AddFlags(ActivityFlags.SingleTop);

            mPendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
        }
    }
}
