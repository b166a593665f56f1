/*
 * Builds blood pressure statistics from a set of readings, each of which holds a systolic and a
 * diastolic value. The report method drops readings with a NaN value. It then fills overall,
 * morning, noon and evening summaries, per-month summaries and counts per condition. Summary and
 * monthly helpers do the arithmetic, and the caller's handler decides the condition for each
 * reading.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace galratro.domain
{
    public class BloodPressure : MeasureValue
    {
        public const string UNIT = "mmHg";
        /// <summary>
        /// Supplied by the caller of report. It is invoked once for each valid reading, and its
        /// result selects which condition count is incremented.
        /// </summary>
        public delegate BloodPressureCondition ConditionHandler(BloodPressure value);
        public static BloodPressureReport report(IEnumerable<BloodPressure> src, ConditionHandler conditionHandler)
        {
            // The filter is deferred, so every Count, Average and Where below re-enumerates src
            // and re-applies the NaN check.
            var values = src.Where(v => !double.IsNaN(v.sys) && !double.IsNaN(v.dia));
            // With no valid readings, every summary stays zeroed, its dates stay
            // DateTime.MinValue, and all counts stay 0.
            if (values.Count() == 0)
            {
                // 計測履歴が0件ならサマリーデータに値なしを設定（0で初期化）して返却
                return new BloodPressureReport
                {
                    Overall = new BloodPressureSummary(),
                    Morning = new BloodPressureSummary(),
                    Noon = new BloodPressureSummary(),
                    Evening = new BloodPressureSummary(),
                    Monthly = new List<BloodPressureMonthlySummary>()
                };
            }

            // 計測履歴が1件以上（値あり）ならサマリーデータを設定して返却
            var ret = new BloodPressureReport();
            ret.Overall = summary(values); // 全体
            ret.Morning = summary(values.Where(v => v.local_date_time.Hour>=5 && v.local_date_time.Hour<12)); // 朝（ 5:00 - 11:59 ）
            ret.Noon = summary(values.Where(v => v.local_date_time.Hour>=12 && v.local_date_time.Hour<19)); // 昼（12:00 - 18:59 ）
            // The evening bucket is everything outside the other two ranges, so it spans midnight.
            // A reading at 23:10 or at 04:30 lands here, while 05:00 falls in the morning bucket.
            ret.Evening = summary(values.Where(v => (v.local_date_time.Hour>=5 && v.local_date_time.Hour<12) == false && (v.local_date_time.Hour>=12 && v.local_date_time.Hour<19) == false )); // 夕（19:00 - 4:59 ）
            ret.Monthly = summaryMonths(values); // 月別
            ret.Frequent = values.Count(); // 回数
            // Counts stay 0 for any condition that no reading produced. A key outside the four
            // cases is ignored, so the four counts sum to Frequent only when the handler returns
            // those cases.
            foreach (var cond in values.GroupBy(v => conditionHandler(v)))
            {
                switch (cond.Key)
                {
                    case BloodPressureCondition.Normal: ret.FrequentOfNormal = cond.Count(); break; // 回数（正常）
                    case BloodPressureCondition.Light: ret.FrequentOfLight = cond.Count(); break; // 回数（軽度の高血圧）
                    case BloodPressureCondition.Middle: ret.FrequentOfMiddle = cond.Count(); break; // 回数（中等度の高血圧）
                    case BloodPressureCondition.Heavy: ret.FrequentOfHeavy = cond.Count(); break; // 回数（重度の高血圧）
                }
            }

            return ret;
        }

        private static BloodPressureSummary summary(IEnumerable<BloodPressure> values)
        {
            // Callers pass time-of-day subsets, which can be empty even when the whole set is not;
            // an empty subset yields a zeroed summary.
            if (values.Count() == 0)
            {
                return new BloodPressureSummary();
            }

            var ret = new BloodPressureSummary
            {
                AverageSYS = values.Average(v => v.sys), // 最大収縮期血圧（平均値）
                AverageDIA = values.Average(v => v.dia), // 最小拡張期血圧（平均値）
            };
            // OrderBy is stable, so on ties the last or first reading in input order wins. If 120
            // was recorded at 08:00 and again at 20:00 as the maximum, MaxSYSDate is 20:00.
            var maxSYS = values.OrderBy(v => v.sys).LastOrDefault();
            var minSYS = values.OrderBy(v => v.sys).FirstOrDefault();
            var maxDIA = values.OrderBy(v => v.dia).LastOrDefault();
            var minDIA = values.OrderBy(v => v.dia).FirstOrDefault();
            ret.MaxSYS = maxSYS.sys; // 最大収縮期血圧（最高値）
            ret.MinSYS = minSYS.sys; // 最大収縮期血圧（最低値）
            ret.MaxDIA = maxDIA.dia; // 最小拡張期血圧（最高値）
            ret.MinDIA = minDIA.dia; // 最小拡張期血圧（最低値）
            ret.MaxSYSDate = maxSYS.local_date_time; // 最大収縮期血圧（最高値を計測した日付）
            ret.MinSYSDate = minSYS.local_date_time; // 最大収縮期血圧（最低値を計測した日付）
            ret.MaxDIADate = maxDIA.local_date_time; // 最小拡張期血圧（最高値を計測した日付）
            ret.MinDIADate = minDIA.local_date_time; // 最小拡張期血圧（最低値を計測した日付）

            return ret;
        }

        private static IList<BloodPressureMonthlySummary> summaryMonths(IEnumerable<BloodPressure> values)
        {
            var ret = new List<BloodPressureMonthlySummary>();
            // The key includes the year, so January 2023 and January 2024 become separate entries.
            // Entries follow the order in which each month first appears in the input, not
            // calendar order.
            foreach (var monthly in values.GroupBy(v => v.local_date_time.ToString("yyyyMM")))
            {
                ret.Add(summaryMonth(monthly.AsEnumerable<BloodPressure>()));
            }

            return ret;
        }

        private static BloodPressureMonthlySummary summaryMonth(IEnumerable<BloodPressure> values)
        {
            // GroupBy never yields an empty group, so First does not throw. Month carries no year,
            // so two Januaries both report 1.
            var ret = new BloodPressureMonthlySummary
            {
                Month = values.First().local_date_time.Month, // 月（1-12）
                AverageSYS = values.Average(v => v.sys), // 最大収縮期血圧（平均値）
                MaxSYS = values.Max(v => v.sys), // 最大収縮期血圧（最高値）
                MinSYS = values.Min(v => v.sys), // 最大収縮期血圧（最低値）
                AverageDIA = values.Average(v => v.dia), // 最小拡張期血圧（平均値）
                MaxDIA = values.Max(v => v.dia), // 最小拡張期血圧（最高値）
                MinDIA = values.Min(v => v.dia) // 最小拡張期血圧（最低値）
            };

            return ret;
        }

        public double sys
        {
            get { return dbl("sys"); }
            set { dbl("sys", value); }
        }

        public double dia
        {
            get { return dbl("dia"); }
            set { dbl("dia", value); }
        }

        public string diary_id
        {
            get { return str("diary_id", null); }
            set { str("diary_id", value); }
        }

        public override string type
        {
            get { return BLOOD_PRESSURE; }
        }

        public override string unit
        {
            get { return UNIT; }
        }

        /// <summary>
        /// The order is systolic first, then diastolic.
        /// </summary>
        protected override double[] rawValues()
        {
            return new double[] { sys, dia };
        }

        public static BloodPressure fromJson(string json)
        {
            return JsonConvert.DeserializeObject<BloodPressure>(json);
        }
    }

    /// <summary>
    /// Frequent counts only readings whose values are not NaN.
    /// </summary>
    public class BloodPressureReport
    {
        public BloodPressureSummary Overall { get; set; }
        public BloodPressureSummary Morning { get; set; }
        public BloodPressureSummary Noon { get; set; }
        public BloodPressureSummary Evening { get; set; }
        public IList<BloodPressureMonthlySummary> Monthly { get; set; }
        public int Frequent { get; set; }
        public int FrequentOfNormal { get; set; }
        public int FrequentOfLight { get; set; }
        public int FrequentOfMiddle { get; set; }
        public int FrequentOfHeavy { get; set; }
    }

    /// <summary>
    /// When a bucket had no readings, the values are 0 and the dates are DateTime.MinValue, which
    /// cannot be told apart from real zero readings.
    /// </summary>
    public class BloodPressureSummary
    {
        public double AverageSYS { get; set; }
        public double MaxSYS { get; set; }
        public double MinSYS { get; set; }
        public DateTime MaxSYSDate { get; set; }
        public DateTime MinSYSDate { get; set; }
        public double AverageDIA { get; set; }
        public double MaxDIA { get; set; }
        public double MinDIA { get; set; }
        public DateTime MaxDIADate { get; set; }
        public DateTime MinDIADate { get; set; }
    }

    public class BloodPressureMonthlySummary : BloodPressureSummary
    {
        public int Month { get; set; }
    }
}
