/*
 * Serializable data holder for one logger's configuration, timing, summary statistics and
 * readings. MyPrintAdapter reads it to build its report: channel 0's reading count sets the number
 * of pages, the size of DataInfo decides between one and two value columns, and startofGraph plus
 * intervalTime gives each reading's time. The list properties have no initializer and stay null
 * until assigned.
 */
using Android.Content;
using Android.Graphics;
using Android.Hardware.Usb;
using Android.OS;
using Android.Util;
using Android.Widget;
using Org.Json;
using System;
using System.Collections.Generic;
using Android.Icu.Util;
using Zalrorex.Fragments;

namespace Zalrorex
{
    [Serializable]
    public class USBDevice
    {
        public string deviceType { get; set; }
        public int startDelay { get; set; }
        public string overMemory { get; set; }
        public string timezoneID { get; set; }
        public int durationDay { get; set; }
        public int durationHour { get; set; }
        public int intervalHour { get; set; }
        public int intervalMin { get; set; }
        public int intervalSec { get; set; }
        public string description { get; set; }
        public DateTime startTime { get; set; }
        public DateTime stopTime { get; set; }
        public DateTime settingTime { get; set; }
        public string firmwareVersion { get; set; }
        public string serialNumber { get; set; }
        public string stopKey { get; set; }
        public string runMode { get; set; }
        /// <summary>
        /// Channels of readings; the report labels index 0 as ambient and reads index 1 only when
        /// DataInfo has more than one entry.
        /// </summary>
        public List<channelInfo> myChannelInfo { get; set; }
        public int maxDataDevice { get; set; }
        public double maxDataPexo { get; set; }
        public double maxPacketPexo { get; set; }
        public string comment { get; set; }
        public string graphTitle { get; set; }
        public string UsageMode { get; set; }
        public int quarantine { get; set; }
        public double quarantineCounter { get; set; }
        public int runtimeDay { get; set; }
        public int runtimeHour { get; set; }
        public int runtimeMinute { get; set; }
        public int runtimeSecond { get; set; }
        public int totalAlarmDay { get; set; }
        public int totalAlarmHour { get; set; }
        public int totalAlarmMinute { get; set; }
        public int totalAlarmSecond { get; set; }
        public int belowAlarmDay { get; set; }
        public int belowAlarmHour { get; set; }
        public int belowAlarmMinute { get; set; }
        public int belowAlarmSecond { get; set; }
        public string graphComment { get; set; }
        public int version { get; set; }
        public string loggerName { get; set; }
        public TimeSpan tttAlarmNtc { get; set; }
        public TimeSpan tttAlarmRtd { get; set; }
        /// <summary>
        /// Printed on the summary page as elapsed time, for example "1d.2h:3m:4s".
        /// </summary>
        public TimeSpan timeRun { get; set; }
        public TimeSpan lowAlarmNtc { get; set; }
        public TimeSpan lowAlarmRtd { get; set; }
        /// <summary>
        /// Time of the first reading; reading i is placed at startofGraph + i * intervalTime
        /// seconds.
        /// </summary>
        public DateTime startofGraph { get; set; }
        public string deviceStt { get; set; }
        /// <summary>
        /// Seconds between readings, as passed to AddSeconds when the report computes timestamps.
        /// </summary>
        public int intervalTime { get; set; }
        public string unit { get; set; }
        /// <summary>
        /// One entry per value column on the summary page, each supplying the alarm-time and
        /// statistics strings printed there.
        /// </summary>
        public List<SummayInfo> DataInfo { get; set; }
    }
}
