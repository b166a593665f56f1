/*
 * Serializable record of one channel: its readings, an alarm flag, two limit values, name, unit
 * and summary values.
 */
using System;
using System.Collections.Generic;

namespace Zalrorex
{
    [Serializable]
   public class channelInfo
    {
        /// <summary>
        /// Readings in sample order; the report prints index i as row i + 1, and channel 0's count
        /// sets the page count.
        /// </summary>
        public List<double>  channelData { get; set; }
        public bool hasAlarm { get; set; }
        public double channelHA { get; set; }

        public double channelLA { get; set; }

        public string channelName { get; set; }
        public string channelUnit { get; set; }
        public double maxValue { get; set; }
        public double minValue { get; set; }
        public double averageValue { get; set; }
        public double medianValue { get; set; }
        public double mktValue { get; set; }

    }
}
