/*
 * Prepares measurements for an end-of-measuring screen grouped by day, and saves edited values.
 * MeasureValuesGroupByDate sorts newest first, keeps only blood-sugar values and buckets them
 * under a localized month, day and weekday label. When nothing remains, it starts a data sync and
 * asks the core to refresh the view. UpdateValues saves the values through the core, then syncs
 * and refreshes on success. TestData builds random sample blood-sugar, blood-pressure and pulse
 * values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using galratro.domain;
using System.Linq;

namespace galratro.application
{
    public class MeasuringEndModifyViewModel : ViewModelBase
    {
        private AppCore core;

        /// <summary>
        /// Each read builds a fresh random set with new guids.
        /// </summary>
        public IEnumerable<MeasureValue> TestData
        {
            get
            {
                var rnd = new Random();
                var rs = new List<MeasureValue>();
                // The bound is redrawn on each pass, so the loop runs at least 10 and at most 39
                // times. Dates fall 1 to 30 days back, plus up to 23 hours and 3599 seconds.
                for (int i = 0; i < rnd.Next(10,40); i++)
                {
                    var bloodSugar = new BloodSugar();
                    bloodSugar.guid = Guid.NewGuid().ToString();
                    bloodSugar.id = "LOCAL-" + bloodSugar.guid;
                    bloodSugar.date_time = DateTime.Now.AddDays(rnd.Next(-30, 0)).AddHours(rnd.Next(0, 24)).AddSeconds(rnd.Next(0, 3600));
                    bloodSugar.bg = rnd.Next(100, 220);
                    bloodSugar.timeSlot = "PRN";
                    rs.Add(bloodSugar);
                }
                for (int i = 0; i < rnd.Next(10, 40); i++)
                {
                    // Each blood-pressure reading and its pulse share one guid and one timestamp,
                    // so they pair up by id and time.
                    var dateId = Guid.NewGuid().ToString();

                    var dateTime = DateTime.Now.AddDays(rnd.Next(-30, 0)).AddHours(rnd.Next(0, 24)).AddSeconds(rnd.Next(0, 3600));
                    var bloodPressure = new BloodPressure();
                    bloodPressure.guid = dateId;
                    bloodPressure.id = "LOCAL-" + bloodPressure.guid;
                    bloodPressure.date_time = dateTime;
                    bloodPressure.sys = rnd.Next(100, 180);
                    bloodPressure.dia = rnd.Next(70, 110);

                    var pulse = new Pulse();
                    pulse.guid = dateId;
                    pulse.id = "LOCAL-" + pulse.guid;
                    pulse.date_time = dateTime;
                    pulse.pulse = rnd.Next(80, 220);

                    rs.Add(bloodPressure);
                    rs.Add(pulse);
                }
                return rs;
            }
        }
        public Func<MeasureValue, bool> Filter
        {
            get
            {
                // True means the value is dropped during grouping, so only BloodSugar values are
                // kept.
                return value => !(value is BloodSugar); 
            }
        }
        public MeasuringEndModifyViewModel(AppCore core) : base(core)
        {
            this.core = core;
        }

        private IEnumerable<MeasureValue> MeasureValuesOrderByDate(IEnumerable<MeasureValue> values)
        {
            return values.OrderByDescending(v => v.date_time);
        }

        public Dictionary<string, List<MeasureValue>> MeasureValuesGroupByDate(IEnumerable<MeasureValue> values)
        {
            // Sorting first makes each day's list come out newest first.
            values = this.MeasureValuesOrderByDate(values);
            Display(values);
            var groupbayMeasureValue = new Dictionary<string, List<MeasureValue>>();
            foreach (var v in values)
            {
                if (Filter(v))
                {
                    continue;
                }
                // Example key: a reading on March 5 that falls on a Wednesday gives 3, the MONTH
                // text, 5, the DAY text, then the Wednesday name in the current culture in
                // brackets, all taken from local_date_time.
                var groupKey = string.Format("{0}{1}{2}{3} ({4})", v.local_date_time.Month, core.lang("MONTH"), v.local_date_time.Day, core.lang("DAY"), System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(v.local_date_time.DayOfWeek));
                if (groupbayMeasureValue.ContainsKey(groupKey))
                {
                    groupbayMeasureValue[groupKey].Add(v);
                }
                else
                {
                    groupbayMeasureValue[groupKey] = new List<MeasureValue> { v };
                }
            }
            // An empty result, empty input included, starts a data sync, and the current view is
            // refreshed whether the sync succeeds or fails.
            if (groupbayMeasureValue.Count == 0)
            {
                core.syncData(new AppResultHandler
                {
                    Success =  _ =>
                    {
                        core.NoticeToRefreshCurrentView();
                    },
                    Fail = _ =>
                    {
                        core.NoticeToRefreshCurrentView();
                    }
                });
            }
            return groupbayMeasureValue;
        }

        public void UpdateValues(IEnumerable<MeasureValue> values)
        {
            Display(values);
            // Sync follows only a successful save, and the refresh follows only a successful sync.
            core.updateValues(values.ToList<object>(), new AppResultHandler
            {
                Success = _ =>
                {
                   core.syncData(
                       new AppResultHandler
                       {
                           Success = __ =>
                           {
                               core.NoticeToRefreshCurrentView();
                           }
                       });
                }
            });
        }

        private void Display(IEnumerable<MeasureValue> values)
        {
            foreach (var e in values)
            {
                var v = new StringBuilder(string.Format("{0}", e.values[0]));
                if (e.values.Length > 1)
                {
                        v.Append(string.Format("/{0}", e.values[1]));
                }
                var line = new StringBuilder("[" +AppCore.format(e.date_time, "yyyy/MM/dd HH:mm:ss") + "]" + "[" + core.lang(e.type) + "]" + string.Format("[{0}]", v));
                if (e is BloodSugar)
                {
                    line.Append("[" + core.lang(((BloodSugar)e).timeSlot) + "]");
                }
            }
        }
    }
}
