// Stand-in for jp.co.omron.healthcare.seltaza_connect.wrapper.WrapperApi: the Omron Connect transfer of a paired
// device's stored readings. It is a device: it holds no readings unless a test hands them (Stored); GetVitalData
// returns those of the given model whose measure type is asked for, taken within [start, end] (ms since the epoch),
// in the order stored.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
    public class WrapperApi : Java.Lang.Object
    {
        /// <summary>Stand-in only: the readings the Omron app holds, with the measure type of each.</summary>
        public static readonly List<KeyValuePair<int, VitalData>> Stored = new List<KeyValuePair<int, VitalData>>();

        readonly Context context;
        readonly string appId;
        readonly string packageName;

        public WrapperApi(Context context, string appId, string packageName)
        {
            this.context = context;
            this.appId = appId;
            this.packageName = packageName;
        }

        public IList<VitalData> GetVitalData(string deviceType, string measureTypes, long startDate, long endDate, int order, int offset, int limit)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(WrapperApi));
            var types = (measureTypes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => int.Parse(t.Trim())).ToList();
            List<VitalData> found;
            lock (Stored)
                found = Stored.Where(s => types.Contains(s.Key)
                                          && (string.IsNullOrEmpty(s.Value.DeviceType) || s.Value.DeviceType == deviceType)
                                          && s.Value.StartDate >= startDate && s.Value.StartDate <= endDate)
                              .Select(s => s.Value).ToList();
            found = found.Skip(Math.Max(offset, 0)).ToList();
            return limit < 0 ? found : found.Take(limit).ToList();
        }
    }
}
