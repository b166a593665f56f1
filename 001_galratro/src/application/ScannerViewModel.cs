/*
 * Imports measurements from scanned JSON text through the core and reports them as readable lines
 * through SyncSuccess, or the error through SyncFail.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Text;

namespace galratro.application
{
    public class ScannerViewModel : ViewModelBase
    {
        private AppCore core;
        private List<MeasureValue> MeasureValues;
        public event Action<String> SyncSuccess;
        public event Action<Exception> SyncFail;
        public ScannerViewModel(AppCore core) : base(core)
        {
            this.core = core;
        }

        public void SyncMeasureValue(String json)
        {
            core.setMeasureValueFromJson(json, new AppResultHandler
            {
                Success = result =>
                {
                    // The result must be a List<MeasureValue> for this cast to succeed; each value
                    // becomes one line of the text passed to SyncSuccess.
                    MeasureValues = (List<MeasureValue>)result;
                    var strbulder = new StringBuilder();
                    foreach (var mValue in MeasureValues)
                    {
                        strbulder.AppendLine(MeasureValueToString(mValue));
                    }
                    SyncSuccess?.Invoke(strbulder.ToString());
                },
                Fail = ex =>
                {
                    SyncFail?.Invoke(ex);
                }
            });

        }

        /// <summary>
        /// Builds type, values and unit separated by spaces: values 120 and 80 give the localized
        /// type, then 120/80, then the unit. A single value drops the slash part.
        /// </summary>
        private string MeasureValueToString(MeasureValue value)
        {
            string type = core.lang(value.type);
            StringBuilder strbuilder = new StringBuilder(value.values[0].ToString());
            if (value.values.Length > 1)
            {
                strbuilder.Append("/").Append(value.values[1].ToString());
            }
            string valstr = strbuilder.ToString();
            string unit = value.unit;
            return string.Format("{0} {1} {2}", type, valstr, unit);
        }
    }
}
