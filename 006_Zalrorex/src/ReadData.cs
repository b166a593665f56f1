/*
 * Reads a data logger's stored readings over NFC as a background task and hands them to a graph
 * screen. OnPreExecute connects, identifies the device type and loads its settings into a shared
 * USBDevice. DoInBackground sends one command block, pulls 64-byte blocks and decodes them into
 * per-channel readings, then trims them at marker values. When the logger's memory has wrapped, it
 * also rotates the readings into time order and computes the first sample time. OnPostExecute
 * splits run and alarm TimeSpans into separate fields, saves the device object and opens
 * GraphActivity; a failure shows an error dialog instead.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Android.Nfc;
using Android.Text.Format;
using System.Linq;

using V7AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Zalrorex
{
    class ReadData : AsyncTask
    {
        private ProgressBar probar;
        private NfcCommands nfcCmd;
        private Activity activity;
        /// <summary>
        /// Progress text built during the block loop and read by OnProgressUpdate, which ignores
        /// its own arguments.
        /// </summary>
        private string percent;
        private Android.Nfc.Tag tag;
        private TextView tvProgess;
        /// <summary>
        /// Starts as the 64-byte command written to the logger, then is overwritten by each block
        /// read back.
        /// </summary>
        private byte[] buf;
        /// <summary>
        /// Handed to NfcCommands in OnPreExecute; every later step reads the device type, timing
        /// and channel lists from it, and it is the object saved for the graph.
        /// </summary>
        private USBDevice dev = new USBDevice();

        public ReadData(Activity activity, Android.Nfc.Tag tag, ProgressBar pro, TextView textViewProgess)
        {
            this.probar = pro;
            this.activity = activity;
            this.tag = tag;
            this.tvProgess = textViewProgess;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            probar.Visibility = ViewStates.Visible;
            tvProgess.Visibility = ViewStates.Visible;
            tvProgess.Text = "Reading...\nPlease keep your phone close to the Logger";
            this.percent = "";
            nfcCmd = new NfcCommands(tag, dev);

            // Each failure below cancels the task and shows the error dialog, whose OK closes the
            // activity.
            Thread.Sleep(400);
            try
            {
                if (!nfcCmd.Connect())
                {
                    this.Cancel(true);
                    ShowDialog("Cannot connect to device!");
                    return;
                }
                if (!nfcCmd.CheckDevice())
                {
                    this.Cancel(true);
                    ShowDialog("Cannot check device");
                    return;
                }

                // The device type string decides which settings reads are sent: three reads for
                // these types, one combined read for PEXO-55A and PEXO-41P, and the Pexo27 read
                // for every other type.
                if (dev.deviceType == "PEXO-48" || dev.deviceType == "PEXO-53rh" || dev.deviceType == "PEXO-53A")
                {
                    nfcCmd.ReadSetting1();
                    nfcCmd.ReadSetting2();
                    nfcCmd.ReadSetting3();
                }
                else if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                {
                    
                    nfcCmd.ReadSettingPx55();


                    // Looks up the device's time zone ID in the bundled windowsZones.xml: the
                    // first mapZone element whose "other" attribute contains the ID as a substring
                    // replaces it with that full attribute value; if none matches, the ID is kept.
                    using (XmlReader reader = XmlReader.Create(activity.Assets.Open("windowsZones.xml")))
                    {
                        while (reader.Read())
                        {
                            if (reader.HasAttributes && reader.Name == "mapZone" && reader.GetAttribute("other").Contains(dev.timezoneID))
                            {
                                dev.timezoneID = reader.GetAttribute("other");
                                break;
                            }
                        }
                    }
                }
                else
                {
                    nfcCmd.ReadSettingPexo27();
                }
            }
            catch
            {
                this.Cancel(true);
                ShowDialog("Cannot connect to device!");
                return;
            }

            // A zero run time or a "ClockMod" status means there is nothing recorded to read, so
            // the task is cancelled.
            if (dev.timeRun.TotalSeconds == 0 || dev.deviceStt == "ClockMod")
            {
                this.Cancel(true);
                ShowDialog("Device is empty data!");
                return;
            }
            // Clears each channel's sample list so that it holds only the blocks read later.
            for (int i = 0; i < dev.myChannelInfo.Count; i++)
            {
                dev.myChannelInfo[i].channelData.Clear();
            }
            // Fixed three-byte command at the start of an otherwise zeroed 64-byte block;
            // DoInBackground writes it once before reading any block.
            buf = new byte[64];
            buf[0] = 0x01;
            buf[1] = 0xAB;
            buf[2] = 0x05;


        }

        //read data
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {

            // Number of samples logged after the first one, which falls one interval after the
            // start delay; e.g. a 3600 s run, no delay and a 60 s interval give (3600 - 0 - 60) /
            // 60 = 59.
            var countPoints = (dev.timeRun.TotalSeconds - dev.startDelay * 60 - dev.intervalTime) / dev.intervalTime;
            int countBlock = 0;
            // Within memory capacity the samples are read front to back; above it the memory has
            // been filled, and the else branch reads all of it and reorders it.
            if (countPoints <= dev.maxDataPexo)
            {

                // Types containing a capital "A", and PEXO-41P, store one 2-byte sample per slot,
                // 32 per 64-byte block; the others interleave two channels, 16 samples per channel
                // per block. With 59 samples that is 1 + 1 = 2 blocks or 3 + 1 = 4 blocks, the
                // extra block holding the remainder.
                if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
                {
                    countBlock = (int)countPoints / 32;
                    if (countPoints % 32 != 0)
                        countBlock++;
                }
                else
                {
                    countBlock = (int)countPoints / 16;
                    if (countPoints % 16 != 0)
                        countBlock++;
                }
                // Time of the first sample: start time plus the start delay plus one interval,
                // matching the interval subtracted in countPoints.
                dev.startofGraph = dev.startTime.AddSeconds(dev.intervalTime).AddMinutes(dev.startDelay);
                try
                {
                    // The command block is written before the first readSRAMBlock, followed by a
                    // 150 ms pause.
                    nfcCmd.writeSRAMBlock(buf);

                    Thread.Sleep(150);
                    if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                    {
                       
                       

                        for (int k = 0; k < countBlock; k++)
                        {
                            buf = nfcCmd.readSRAMBlock();

                            for (int i = 0; i < 64; i += 2)
                            {
                                // Each byte pair is decoded with its second byte passed first, and
                                // the result is divided by 10.0.
                                dev.myChannelInfo[0].channelData.Add((mFunction.getDatapx55(buf[i+1], buf[i]) / 10.0));


                            }
                            // Progress is the fraction of blocks done, rounded to two places; e.g.
                            // k = 1 of 3 gives 0.33 * 100 = "33%". PublishProgress only triggers
                            // OnProgressUpdate, which reads this field.
                            percent = System.Math.Round((double)k / countBlock, 2) * 100 + "%";
                            PublishProgress(percent);
                            Thread.Sleep(15);
                        }
                    }
                    else if (dev.deviceType == "PEXO-53A")
                    {


                        // PEXO-53A uses the same single-channel layout as the branch above but
                        // decodes with getData instead of getDatapx55.
                        for (int k = 0; k < countBlock; k++)
                        {
                            buf = nfcCmd.readSRAMBlock();

                            for (int i = 0; i < 64; i += 2)
                            {
                                dev.myChannelInfo[0].channelData.Add((mFunction.getData(buf[i + 1], buf[i]) / 10.0));


                            }
                            percent = System.Math.Round((double)k / countBlock, 2) * 100 + "%";
                            PublishProgress(percent);
                            Thread.Sleep(15);
                        }
                    }
                    else //px48
                    {
                        for (int k = 0; k < countBlock; k++)
                        {
                            buf = nfcCmd.readSRAMBlock();

                            // Bytes 0-1 of each 4-byte group go to channel 0, and bytes 2-3 go to
                            // channel 1 in the next loop, so each list grows by 16 per block.
                            for (int i = 0; i < 64; i += 4)
                            {
                                dev.myChannelInfo[0].channelData.Add((mFunction.getData(buf[i + 1], buf[i]) / 10.0));

                            }
                            for (int i = 2; i < 64; i += 4)
                            {
                                dev.myChannelInfo[1].channelData.Add((mFunction.getData(buf[i + 1], buf[i]) / 10.0));

                            }
                            percent = System.Math.Round((double)k / countBlock, 2) * 100 + "%";
                            PublishProgress(percent);
                            Thread.Sleep(15);

                        }
                    }

                    //calculate data point to display
                    if (dev.deviceType == "27RTDRF" || dev.deviceType == "27LN2RF")
                    {
                        // For the 27 types the marker value depends on the device status and is
                        // looked up in channel 0 first, then in channel 1; IndexOf matches the
                        // decoded double exactly.
                        int indexFF = 0;
                        //tim vi tri co value dau tien bang FF
                        if (dev.deviceStt == "Measurem")
                        {
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(2455.6);

                            if (indexFF == -1)
                            {
                                indexFF = dev.myChannelInfo[1].channelData.IndexOf(2455.6);
                            }
                        }
                        else
                        {
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(3276.6);

                            if (indexFF == -1)
                            {
                                indexFF = dev.myChannelInfo[1].channelData.IndexOf(3276.6);
                            }
                        }


                        if (indexFF != -1) //xoa du lieu bang FF
                        {
                            // Both channels are cut at the same index, so everything from the
                            // marker on is dropped.
                            dev.myChannelInfo[0].channelData.RemoveRange(indexFF, dev.myChannelInfo[0].channelData.Count - indexFF);//xoa phan tu FF
                            dev.myChannelInfo[1].channelData.RemoveRange(indexFF, dev.myChannelInfo[1].channelData.Count - indexFF);//xoa phan tu FF
                        }
                        // Channel 0 is divided by 10 a second time for these types, while channel
                        // 1 keeps a single division.
                        for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; i++)
                        {
                            dev.myChannelInfo[0].channelData[i] = dev.myChannelInfo[0].channelData[i] / 10;
                        }
                    }
                    else //xoa phan tu ko can nua cua PX48
                    {
                        int indexFF = -1;

                        // PEXO-55A and PEXO-41P, decoded with getDatapx55, are compared against a
                        // different marker value than the getData types.
                        if (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                        {
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(6143.9);
                        }
                        else
                        {
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(3276.7);
                        }

                        if (indexFF != -1)
                        {
                            // Single-channel types trim only channel 0; the two-channel types trim
                            // both channels at the same index.
                            if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
                            {
                                dev.myChannelInfo[0].channelData.RemoveRange(indexFF, dev.myChannelInfo[0].channelData.Count - indexFF);
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    dev.myChannelInfo[i].channelData.RemoveRange(indexFF, dev.myChannelInfo[i].channelData.Count - indexFF);
                                }
                            }
                        }

                    }
                    return true;
                }
                catch (System.Exception) { return false; }

            }
            else
            {
                // In the wrapped case the whole memory is read: maxDataPexo divided by the samples
                // per block, plus one block; e.g. 1000 / 32 + 1 = 32 blocks.
                if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
                {
                    countBlock = (int)dev.maxDataPexo / 32 + 1;
                }
                else
                {
                    countBlock = (int)dev.maxDataPexo / 16 + 1;
                }
                try
                {
                    nfcCmd.writeSRAMBlock(buf);
                    Thread.Sleep(150);
                    if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
                    {
                        for (int k = 0; k < countBlock; k++)
                        {
                            buf = nfcCmd.readSRAMBlock();

                            for (int i = 0; i < 64; i += 2)
                            {
                                // PEXO-53A shares this loop but is decoded with getData, while
                                // PEXO-55A and PEXO-41P use getDatapx55.
                                dev.myChannelInfo[0].channelData.Add(((dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P") ? mFunction.getDatapx55(buf[i + 1], buf[i]) : mFunction.getData(buf[i + 1], buf[i])) / 10.0);
                            }
                            percent = System.Math.Round((double)k / countBlock, 2) * 100 + "%";
                            PublishProgress(percent);
                            Thread.Sleep(15);
                        }
                    }
                    else
                    {
                        for (int k = 0; k < countBlock; k++)
                        {

                            buf = nfcCmd.readSRAMBlock();

                            for (int i = 0; i < 64; i += 4)
                            {
                                dev.myChannelInfo[0].channelData.Add(mFunction.getData(buf[i + 1], buf[i]) / 10.0);
                            }
                            for (int i = 2; i < 64; i += 4)
                            {
                                dev.myChannelInfo[1].channelData.Add(mFunction.getData(buf[i + 1], buf[i]) / 10.0);
                            }
                            percent = System.Math.Round((double)k / countBlock, 2) * 100 + "%";
                            PublishProgress(percent);
                            Thread.Sleep(15);
                        }
                    }
                    //calculate data to display
                    int indexFF = -1;
                    double ffValue = (dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P") ? 6143.9 : 3276.7;
                    // For the PEXO types, every index whose value is at or above the marker is
                    // collected; with at least two hits, everything from the second one on is
                    // dropped. E.g. hits at 5 and 40 keep indices 0 to 39, while indexFF, the
                    // first exact match, drives the rotation below.
                    if (dev.deviceType == "PEXO-48" || dev.deviceType == "PEXO-53rh" || dev.deviceType == "PEXO-53A" || dev.deviceType == "PEXO-55A" || dev.deviceType == "PEXO-41P")
                    {
                        //tim tat ca vi tri phan tu FF
                        indexFF = dev.myChannelInfo[0].channelData.IndexOf(ffValue);

                        List<int> listFF = Enumerable.Range(0, dev.myChannelInfo[0].channelData.Count).Where(i => dev.myChannelInfo[0].channelData[i] >= ffValue).ToList();
                        var temstring = dev.myChannelInfo[0].channelData.FindAll(x => x >= 3276.7);
                        if (listFF.Count >= 2)
                        {
                            if (dev.deviceType.Contains("A") || dev.deviceType == "PEXO-41P")
                            {
                                dev.myChannelInfo[0].channelData.RemoveRange(listFF[1], dev.myChannelInfo[0].channelData.Count - listFF[1]);//xoa phan tu FF
                            }
                            else
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    dev.myChannelInfo[i].channelData.RemoveRange(listFF[1], dev.myChannelInfo[i].channelData.Count - listFF[1]);//xoa phan tu FF
                                }
                            }

                        }
                    }
                    else
                    {
                        //tim vi tri co value dau tien bang FF
                        if (dev.deviceStt == "Measurem")
                        {
                            // For the 27 types indexFF is the first marker in channel 0, or else
                            // in channel 1, as in the in-range branch.
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(2455.6);
                            if (indexFF == -1)
                            {
                                indexFF = dev.myChannelInfo[1].channelData.IndexOf(2455.6);
                            }
                        }
                        else
                        {
                            indexFF = dev.myChannelInfo[0].channelData.IndexOf(3276.6);
                            if (indexFF == -1)
                            {
                                indexFF = dev.myChannelInfo[1].channelData.IndexOf(3276.6);
                            }
                        }

                        // indexAP is the last occurrence of 2455.6 in channel 0, or in channel 1
                        // when that equals indexFF. When it is after index 0 and differs from
                        // indexFF, both channels are cut from it.
                        var indexAP = dev.myChannelInfo[0].channelData.LastIndexOf(2455.6);
                        if (indexFF == indexAP)
                            indexAP = dev.myChannelInfo[1].channelData.LastIndexOf(2455.6);
                        Console.WriteLine("Vi tri FF: " + indexFF);
                        Console.WriteLine("Vi tri Dung lai: " + indexAP);
                        if (indexAP > 0 && indexAP != indexFF)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                dev.myChannelInfo[i].channelData.RemoveRange(indexAP, dev.myChannelInfo[i].channelData.Count - indexAP);
                            }
                        }


                        // As in the in-range branch, channel 0 gets a second division by 10.
                        for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; i++)
                        {
                            dev.myChannelInfo[0].channelData[i] = dev.myChannelInfo[0].channelData[i] / 10;
                        }
                    }

                    // Rotation moves the samples before the marker to the end and drops the marker
                    // itself, so [a, b, M, c, d] with indexFF = 2 becomes [c, d, a, b]. Channel 1
                    // is rotated by the same index only when it has samples.
                    var arrayTempF2 = new List<double>();
                    if (indexFF != -1)
                    {

                        arrayTempF2 = dev.myChannelInfo[0].channelData.GetRange(0, indexFF);
                        dev.myChannelInfo[0].channelData.RemoveRange(0, indexFF + 1); //xoa phan tu trung value ff
                        dev.myChannelInfo[0].channelData.AddRange(arrayTempF2);

                        if (dev.myChannelInfo[1].channelData.Count > 0)
                        {
                            arrayTempF2.Clear();
                            arrayTempF2 = dev.myChannelInfo[1].channelData.GetRange(0, indexFF);
                            dev.myChannelInfo[1].channelData.RemoveRange(0, indexFF + 1); //xoa phan tu trung value ff
                            dev.myChannelInfo[1].channelData.AddRange(arrayTempF2);
                        }

                    }

                    //calculate date time to display

                    var totalTimeSecond = dev.durationDay * 86400 + dev.durationHour * 3600;//calculate total duration in second
                    // Number of whole durations that fit in the run plus the start delay,
                    // truncated; e.g. a 1-day duration (86400 s) and a 90000 s run with no delay
                    // give 1.
                    var loopCount = (int)((dev.timeRun.TotalSeconds + dev.startDelay * 60) / totalTimeSecond);

                    // First sample time for wrapped data: start plus run time, minus one full
                    // duration, plus two intervals and loopCount more. With the numbers above and
                    // a 60 s interval: 90000 + 60 - 86400 + 60 + 1 * 60 = start + 3780 s.
                    dev.startofGraph = dev.startTime.AddSeconds(dev.timeRun.TotalSeconds + dev.intervalTime).AddMinutes(dev.startDelay).AddSeconds(-totalTimeSecond).AddSeconds(dev.intervalTime).AddSeconds(loopCount * dev.intervalTime);
                    return true;
                }
                catch { return false; }
            }

        }

        // sau khi read xong
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            // The NFC connection is closed whatever the result.
            nfcCmd.Close();
            probar.Visibility = ViewStates.Invisible;
            tvProgess.Visibility = ViewStates.Invisible;
            // result is the bool returned by DoInBackground; false means a read or processing step
            // threw.
            if ((bool)result)
            {

                // Run time and both alarm TimeSpans are split into day, hour, minute and second
                // fields before the object is saved with mFunction.WriteObject, and GraphActivity
                // is opened only after that.
                dev.runtimeDay = dev.timeRun.Days;
                dev.runtimeHour = dev.timeRun.Hours;
                dev.runtimeMinute = dev.timeRun.Minutes;
                dev.runtimeSecond = dev.timeRun.Seconds;

                dev.totalAlarmDay = dev.tttAlarmNtc.Days;
                dev.totalAlarmHour = dev.tttAlarmNtc.Hours;
                dev.totalAlarmMinute = dev.tttAlarmNtc.Minutes;
                dev.totalAlarmSecond = dev.tttAlarmNtc.Seconds;

                dev.belowAlarmDay = dev.lowAlarmNtc.Days;
                dev.belowAlarmHour = dev.lowAlarmNtc.Hours;
                dev.belowAlarmMinute = dev.lowAlarmNtc.Minutes;
                dev.belowAlarmSecond = dev.lowAlarmNtc.Seconds;
                mFunction.WriteObject(dev);
                Android.Content.Intent intent = new Android.Content.Intent(activity, typeof(GraphActivity));
                // Started for result with request code 0; ReadNFCActivity finishes itself when it
                // gets back Canceled.
                activity.StartActivityForResult(intent, 0);
            }
            else
            {
                ShowDialog("Tag was lost, Plese try again!");
            }

        }

        protected override void OnProgressUpdate(params Java.Lang.Object[] values)
        {
            base.OnProgressUpdate(values);
            // Shows the percent field, not the values passed in.
            tvProgess.Text = "Reading..." + percent + "\nPlease keep your phone close the Tag";
        }

        private void ShowDialog(string message)
        {
            new V7AlertDialog.Builder(activity)
            .SetTitle("Error")
            .SetMessage(message)
            .SetNegativeButton("OK", (a, b) => {
                // Pressing OK on any error dialog from this task ends the hosting activity.
                activity.Finish();

            })

            .SetCancelable(true)
            .Show();
        }

        /// <summary>
        /// Cuts the list from the first 0x7F byte to the end; a 0x7F at index 0, or none at all,
        /// leaves the list unchanged.
        /// </summary>
        private void Remove7F(List<byte> list)
        {
            int index7F = list.IndexOf(0x7F);
            if (index7F > 0)
                list.RemoveRange(index7F, list.Count - index7F);//xoa phan tu 7F vaf cac phan tu con lai
        }
    }
}
