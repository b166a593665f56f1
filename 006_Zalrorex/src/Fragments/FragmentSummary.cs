/*
 * Fills the summary screen from a USBDevice that has already been read. OnCreateView binds the
 * layout's fields, then shows or hides the quarantine rows and the second data block depending on
 * the device type string. It copies one or two SummayInfo records into the alarm and statistics
 * fields, and writes the model, timing, memory and record-count text. When the fragment has no
 * device, as after the system recreates it through the parameterless constructor, the bare layout
 * is returned.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Zalrorex;
using Android.Support.V4.App;
using System.Globalization;

namespace Zalrorex.Fragments
{
   public class FragmentSummary : Android.Support.V4.App.Fragment
   {
      /// <summary>
      /// Set only by the one-argument constructor; null means there is nothing to display.
      /// </summary>
      USBDevice dev;
      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
      }

      public FragmentSummary( USBDevice dev)
      {
         this.dev = dev;
      }

      /// <summary>
      /// Used when Android recreates the fragment; dev stays null, and OnCreateView returns the
      /// empty layout.
      /// </summary>
      public FragmentSummary()
      {

      }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View v = inflater.Inflate(Resource.Layout.data_summary, container, false);
         if (dev == null)
         {
            return v;
         }
         EditText txtModel = v.FindViewById<EditText>(Resource.Id.txtLoggerType);
         EditText txtDescription = v.FindViewById<EditText>(Resource.Id.txtDescription);
         EditText txtSerial = v.FindViewById<EditText>(Resource.Id.txtSerialNumber);
         EditText txtFirmware = v.FindViewById<EditText>(Resource.Id.txtFirmware);
         EditText txtStart = v.FindViewById<EditText>(Resource.Id.txtTime_Start);
         EditText txtStop = v.FindViewById<EditText>(Resource.Id.txtTime_Stop);
         EditText txtMeasurement = v.FindViewById<EditText>(Resource.Id.txtMeasurementUnit);
         EditText txtUsage = v.FindViewById<EditText>(Resource.Id.txtUsageMode);
         EditText txtDuration = v.FindViewById<EditText>(Resource.Id.txtDuration);
         EditText txtInterval = v.FindViewById<EditText>(Resource.Id.txtInterval);
         EditText txtStartDelay = v.FindViewById<EditText>(Resource.Id.txtStartDelay);
         EditText txtQuarantine = v.FindViewById<EditText>(Resource.Id.txtQuarantine);
         EditText txtQuarantineCounter = v.FindViewById<EditText>(Resource.Id.txtQuarantineTimeCounter);
         EditText txtTimeRun = v.FindViewById<EditText>(Resource.Id.txtTimeRun);
         EditText txtRunMode = v.FindViewById<EditText>(Resource.Id.txtRunMode);
         EditText txtMemory = v.FindViewById<EditText>(Resource.Id.txtMemory);
         EditText txtRecordCount = v.FindViewById<EditText>(Resource.Id.txtRecordCount);
         EditText txtFinish = v.FindViewById<EditText>(Resource.Id.txtFinish);
         EditText txtSetting = v.FindViewById<EditText>(Resource.Id.txtTimeSetting);
         // Quarantine values are shown only for these four model strings. For any other model, the
         // two rows are hidden by setting their LinearLayout containers to Gone, so they take no
         // space.
         if (dev.deviceType == "PEXO-48" || dev.deviceType == "PEXO-53rh" || dev.deviceType == "PEXO-53A" || dev.deviceType == "PEXO-41P")
         {
            txtQuarantine.Text = dev.quarantine.ToString();
            txtQuarantineCounter.Text = dev.quarantineCounter.ToString();
         }
         else
         {
            LinearLayout LnQuarantine = (LinearLayout)v.FindViewById(Resource.Id.lnQuarantine);
            LinearLayout lnQuarantineTimeCounter = (LinearLayout)v.FindViewById(Resource.Id.lnQuarantineTimeCounter);

            LnQuarantine.Visibility = ViewStates.Gone;
            lnQuarantineTimeCounter.Visibility = ViewStates.Gone;
            


         }


         EditText lsttttHigh = v.FindViewById<EditText>(Resource.Id.DA1tttHighAlarm);
         EditText lstTTTLow = v.FindViewById<EditText>(Resource.Id.DA1TTTLowAlarm);
         EditText lstTTTAlarm = v.FindViewById<EditText>(Resource.Id.DA1temp1_highalarm);
         EditText lsthighest = v.FindViewById<EditText>(Resource.Id.DA1highest);
         EditText lstlowest = v.FindViewById<EditText>(Resource.Id.DA1lowest);
         EditText lstaverage = v.FindViewById<EditText>(Resource.Id.DA1average);
         EditText lstmedian = v.FindViewById<EditText>(Resource.Id.DA1median);
         EditText lstmeanKinetic = v.FindViewById<EditText>(Resource.Id.DA1meanKinetic);

         //thermal kinetic
         SummayInfo readSummary1 = dev.DataInfo[0];

         // Block 1 always comes from DataInfo[0], so DataInfo must hold at least one entry for
         // every device.
         lstTTTAlarm.Text = readSummary1.tttAlarm;
         lsttttHigh.Text = readSummary1.tttHighAlarm;
         lstTTTLow.Text = readSummary1.tttLowAlarm;
         lsthighest.Text = readSummary1.highest;
         lstlowest.Text = readSummary1.lowest;
         lstaverage.Text = readSummary1.average;
          lstmedian.Text = readSummary1.median;
         lstmeanKinetic.Text = readSummary1.meanKinetic;


         // For these models the second block is hidden, its title is renamed, and DataInfo[1] is
         // never read. Every other model, PEXO-48 included, needs a second DataInfo entry.
         if (dev.deviceType == "PEXO-53rh" || dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-53A" || dev.deviceType == "PEXO-41P")
         {
            LinearLayout lnTitile2 = v.FindViewById<LinearLayout>(Resource.Id.lnDataInfo2);
            lnTitile2.Visibility = ViewStates.Gone;
            TextView info = v.FindViewById<TextView>(Resource.Id.lbDataInfo);
            info.Text = "Data Infomation";
         }
         else
         {
            //probe Temp
            SummayInfo readSummary2 = dev.DataInfo[1];

            EditText lsttttHigh2 = v.FindViewById<EditText>(Resource.Id.DA2tttHighAlarm);
            EditText lstTTTLow2 = v.FindViewById<EditText>(Resource.Id.DA2TTTLowAlarm);
            EditText lstTTTAlarm2 = v.FindViewById<EditText>(Resource.Id.DA2temp1_highalarm);
            EditText lsthighest2 = v.FindViewById<EditText>(Resource.Id.DA2highest);
            EditText lstlowest2 = v.FindViewById<EditText>(Resource.Id.DA2lowest);
            EditText lstaverage2 = v.FindViewById<EditText>(Resource.Id.DA2average);
            EditText lstmeanKinetic2 = v.FindViewById<EditText>(Resource.Id.DA2meanKinetic);
            EditText lstmedian2 = v.FindViewById<EditText>(Resource.Id.DA2median);

            lstTTTAlarm2.Text = readSummary2.tttAlarm;
            lsttttHigh2.Text = readSummary2.tttHighAlarm;
            lstTTTLow2.Text = readSummary2.tttLowAlarm;
            lsthighest2.Text = readSummary2.highest;
            lstlowest2.Text = readSummary2.lowest;
            lstaverage2.Text = readSummary2.average;
            lstmeanKinetic2.Text = readSummary2.meanKinetic;
            lstmedian2.Text = readSummary2.median;
         }




         // Order matters here. "PEXO-53A" and "PEXO-55A" take the first branch through the capital
         // "A" before the "rh" test is reached. "PEXO-53rh" has no capital A and reaches the
         // second branch, and PEXO-48 falls through to the last.
         if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
         {
            txtMemory.Text = "8k data Thermistor";
         }
         else if (dev.deviceType.Contains("rh"))
         {
            txtMemory.Text = "8k data Temp, 8k data Humid";
         }
         else
         {
            txtMemory.Text = "8k data Thermistor, 8k data Probe";
         }

         // Compares elapsed run time with the configured duration in seconds, less startDelay. For
         // 1 day 2 hours and startDelay 30, (24 + 2) * 3600 - 30 = 93570, so a timeRun over 93570
         // seconds shows "Yes".
         if (dev.timeRun.TotalSeconds > (dev.durationDay * 24 + dev.durationHour) * 3600 - dev.startDelay)
         {
            txtFinish.Text = "Yes";
         }
         else
         {
            txtFinish.Text = "No";
         }

         txtModel.Text = dev.loggerName;
         txtDescription.Text = dev.description;
         txtSerial.Text = dev.serialNumber;
         txtFirmware.Text = dev.firmwareVersion.ToString();
         txtStart.Text = dev.startTime.ToString();
         txtStop.Text = dev.stopTime.ToString();
         txtSetting.Text = dev.settingTime.ToString();

         // The unit here and the record count below both come from channel 0 only.
         txtMeasurement.Text = dev.myChannelInfo[0].channelUnit;
    
         txtUsage.Text = dev.UsageMode;
         // Produces text such as "1 Day 2 Hour".
         txtDuration.Text = dev.durationDay.ToString() + " Day "
        + dev.durationHour + " Hour";
         // Produces text such as "0h:5m:0s", with no zero padding.
         txtInterval.Text = dev.intervalHour + "h:" + dev.intervalMin + "m:" + dev.intervalSec + "s";
         txtStartDelay.Text = dev.startDelay.ToString() + " minute";

         // The backslashes make d, h, m and s literal letters after each number, so 1 day 2 hours
         // 3 minutes 4 seconds reads "1d.2h:3m:4s". The invariant culture keeps the same layout on
         // every device locale.
         txtTimeRun.Text = dev.timeRun.ToString(@"d\d\.h\h\:m\m\:s\s", CultureInfo.InvariantCulture);

         txtRunMode.Text = dev.runMode;
         txtRecordCount.Text = dev.myChannelInfo[0].channelData.Count.ToString();
         return v;

      }
   }
   /// <summary>
   /// Summary statistics for one channel, held as display-ready strings that FragmentSummary copies
   /// unchanged into its text fields.
   /// </summary>
   public sealed class SummayInfo
   {
      public string tttHighAlarm { get; set; }
      public string tttLowAlarm { get; set; }
      public string tttAlarm { get; set; }

      public string highest { get; set; }
      public string lowest { get; set; }
      public string median { get; set; }
      public string average { get; set; }
      public string meanKinetic { get; set; }
   }
}
